using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Requests.Projects;

namespace SyreRa.Core.Entities.Requests.Comments;

/// <summary>
/// A comment moved to another item of a project, or to messages.
/// </summary>
public class MoveCommentRequest : ProjectBaseRequest
{
    public int CommentFK { get; set; }
    public ItemType ItemType { get; set; }
    public bool IsVisibleToClient { get; set; }
    public bool IsVisibleToPartner { get; set; }
    public MessageEntityType EntityType { get; set; }
    public int CommentOId { get; set; }
    public int TargetItemId { get; set; }
    public ItemType TargetItemType { get; set; }
    public int TargetProjectId { get; set; }
    public MoveMessageTargetType TargetType { get; set; }
}
