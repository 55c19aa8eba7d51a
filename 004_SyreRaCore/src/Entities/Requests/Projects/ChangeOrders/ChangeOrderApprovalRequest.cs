namespace SyreRa.Core.Entities.Requests.Projects.ChangeOrders;

/// <summary>
/// A change order approved with the approver's signature.
/// </summary>
public class ChangeOrderApprovalRequest : ProjectBaseRequest
{
    public int ChangeOrderId { get; set; }
    public string SignatureContents { get; set; }
}
