using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Requests.Projects.PurchaseOrders;

/// <summary>
/// The purchase orders of a project with this status, variance and assignee (-1 for any).
/// </summary>
public class PurchaseOrderListRequest : ProjectBaseRequest
{
    public PurchaseOrderStatusType PurchaseOrderStatusType { get; set; }
    public PurchaseOrderVarianceType PurchaseOrderVarianceType { get; set; }
    public int AssigneeId { get; set; }
}
