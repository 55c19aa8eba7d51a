namespace SyreRa.Core.Entities.Requests.Projects.ChangeOrders;

/// <summary>
/// One change order of a project.
/// </summary>
public class ChangeOrderRequest : ProjectBaseRequest
{
    public int ChangeOrderId { get; set; }
}
