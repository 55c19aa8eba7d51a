namespace SyreRa.Core.Entities.Requests.Projects.ChangeOrders;

/// <summary>
/// A change order declined with the approver's reason.
/// </summary>
public class DeclineChangeOrderRequest : ProjectBaseRequest
{
    public int ChangeOrderId { get; set; }
    public string DeclineReason { get; set; }
}
