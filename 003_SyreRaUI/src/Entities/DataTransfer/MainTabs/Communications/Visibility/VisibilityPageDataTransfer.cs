using SyreRa.Core.Entities.Responses.Authentication;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Communications.Visibility
{
    /// <summary>
    /// Sent to a new message's visibility screen and back: who sees the message, the conversation's
    /// visibility settings, and whether it came from the compose screen.
    /// </summary>
    public class VisibilityPageDataTransfer
    {
        public bool IsMessageVisibleToClient { get; set; }

        public bool IsMessageVisibleToPartner { get; set; }

        public ConversationVisibilitySettings VisibilitySettings { get; set; }

        public bool IsFromComposeNewMessagePage { get; set; }
    }
}
