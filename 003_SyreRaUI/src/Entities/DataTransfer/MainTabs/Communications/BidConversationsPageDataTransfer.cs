using SyreRa.Core.Entities.Enums;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Communications
{
    /// <summary>
    /// Sent to a bid's conversations: the bid, its name for the title, its project and the
    /// project's status.
    /// </summary>
    public class BidConversationsPageDataTransfer
    {
        public int BidId { get; set; }

        public string BidName { get; set; }

        public int ProjectId { get; set; }

        public ProjectStatus ProjectStatus { get; set; }
    }
}
