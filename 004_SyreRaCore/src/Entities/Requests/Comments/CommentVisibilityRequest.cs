using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Requests.Projects;

namespace SyreRa.Core.Entities.Requests.Comments;

/// <summary>
/// Who sees a comment of a thread: read, or changed for the client or the partners.
/// </summary>
public class CommentVisibilityRequest : ProjectBaseRequest
{
    public int ThreadId { get; set; }
    public int CommentOId { get; set; }
    public CommentType CommentType { get; set; }
    public bool IsBid { get; set; }
    public bool IncludePartners { get; set; }
    public bool IsVisibleToClient { get; set; }
    public bool IsVisibleToPartner { get; set; }
}
