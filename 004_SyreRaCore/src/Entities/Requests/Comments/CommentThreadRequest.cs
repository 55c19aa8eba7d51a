using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Requests.Comments;

/// <summary>
/// One conversation thread (the comment's parent id) of the given type.
/// </summary>
public class CommentThreadRequest : BaseRequest
{
    public int ThreadId { get; set; }
    public CommentType CommentType { get; set; }
}
