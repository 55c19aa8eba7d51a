using SyreRa.Core.Entities.Responses.Comments;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Communications.MoveComment
{
    /// <summary>
    /// Sent to the move-comment screens: the comment being moved and its project.
    /// </summary>
    public class MoveCommentPageDataTransfer
    {
        public Comment Comment { get; set; }

        public int ProjectId { get; set; }
    }
}
