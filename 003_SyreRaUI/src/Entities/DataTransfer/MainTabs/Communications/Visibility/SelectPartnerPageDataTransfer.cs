using SyreRa.Core.Entities.Responses.Authentication;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Communications.Visibility
{
    /// <summary>
    /// Sent to the partner picker and back: the project's partners, the ones chosen, and whether
    /// the picker was opened from a comment's visibility screen.
    /// </summary>
    public class SelectPartnerPageDataTransfer
    {
        public List<UserInfo> AllPartners { get; set; }

        public List<UserInfo> SelectedPartners { get; set; }

        public bool IsFromCommentVisibilityPage { get; set; }
    }
}
