using SyreRa.Core.Entities.Responses.Comments;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Communications.Visibility
{
    /// <summary>
    /// Sent to a comment's visibility screen: the comment, its project, and for a bid thread the
    /// bidder whose thread it is.
    /// </summary>
    public class CommentVisibilityPageDataTransfer
    {
        public Comment Comment { get; set; }

        public int ProjectId { get; set; }

        public bool IsBid { get; set; }

        public int BidderId { get; set; }
    }
}
