using SyreRa.Core.Entities.Responses;

namespace SyreRa.Core.Entities.Responses.Projects.PurchaseOrders;

/// <summary>
/// The result of saving, changing the status of, or deleting a purchase order.
/// </summary>
public class UpdatePurchaseOrderResponse
{
    public OperationResult OperationResult { get; set; }
}
