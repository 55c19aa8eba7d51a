using SyreRa.Core.Entities.Enums;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Communications
{
    /// <summary>
    /// Sent to a conversation thread: the kind of comment thread, its project and the project's
    /// status, the thread's item and its name for the title.
    /// </summary>
    public class ConversationThreadPageDataTransfer
    {
        public CommentType CType { get; set; }

        public int ProjectId { get; set; }

        public ProjectStatus ProjectStatus { get; set; }

        public int ThreadId { get; set; }

        public string ThreadName { get; set; }
    }
}
