using SyreRa.Core.Entities.Enums;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Projects
{
    /// <summary>
    /// Sent to the event history page: what the events belong to and the page's title.
    /// </summary>
    public class EventHistoryDataTransfer
    {
        public int AssociationId { get; set; }

        public EventAssociationType AssociationType { get; set; }

        public string PageTitle { get; set; }
    }
}
