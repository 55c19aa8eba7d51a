using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Requests.Projects.PurchaseOrders;

/// <summary>
/// One purchase order; the status, date and file flag are read by the routes that change it.
/// </summary>
public class PurchaseOrderRequest : BaseRequest
{
    public int PurchaseOrderId { get; set; }
    public PurchaseOrderStatusType PurchaseOrderStatusType { get; set; }
    public DateTime UpdatedDate { get; set; }
    public bool MoveFilesToProject { get; set; }
}
