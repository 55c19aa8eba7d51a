using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Entities.Responses.Projects.ChangeOrders;

namespace SyreRa.Core.Entities.Requests.Projects.ChangeOrders;

/// <summary>
/// A change order to save, with its files; released to the client when asked.
/// </summary>
public class UpdateChangeOrderRequest : ProjectBaseRequest
{
    public ChangeOrderDetails ChangeOrderDetails { get; set; }
    public List<FileAttachment> FileAttachments { get; set; }
    public bool ShouldReleaseChangeOrder { get; set; }
}
