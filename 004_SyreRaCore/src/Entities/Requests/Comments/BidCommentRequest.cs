using SyreRa.Core.Entities.Requests.Projects;

namespace SyreRa.Core.Entities.Requests.Comments;

/// <summary>
/// A message posted to a bid conversation, or to all bidders.
/// </summary>
public class BidCommentRequest : ProjectBaseRequest
{
    public int BidRequestId { get; set; }
    public string MessageText { get; set; }
    public bool SendToAllBidders { get; set; }
    public int ThreadId { get; set; }
    public bool IsVisibleToClient { get; set; }
    public bool IsVisibleToPartner { get; set; }
    public List<FileAttachmentRequest> FileAttachments { get; set; }
    public List<int> MentionedUserIds { get; set; }
}
