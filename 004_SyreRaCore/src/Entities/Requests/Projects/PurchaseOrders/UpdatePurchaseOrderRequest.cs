using SyreRa.Core.Entities.Responses.Projects.PurchaseOrders;

namespace SyreRa.Core.Entities.Requests.Projects.PurchaseOrders;

/// <summary>
/// A purchase order to save; ShouldNotify sends it to its recipients.
/// </summary>
public class UpdatePurchaseOrderRequest : BaseRequest
{
    public PurchaseOrderDetails PurchaseOrderDetails { get; set; }
    public bool ShouldNotify { get; set; }
}
