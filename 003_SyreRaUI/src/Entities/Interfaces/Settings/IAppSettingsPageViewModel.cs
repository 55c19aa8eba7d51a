/*
 * Defines the app settings page model. It shows the user's name, email, image or placeholder text,
 * and the app version. It links to help, support, community, privacy policy, terms, notification,
 * contacts and performance pages. It also offers sign-out, an add-to-home-screen action, and the
 * current workspace with a switch command.
 */
using SyreRa.UI.Entities.DisplayModels.Defaults;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.Settings
{
    public interface IAppSettingsPageViewModel : INavigatingViewModel
    {
        ICommand AddToHomeScreen { get; }
        bool IsAddToHomeScreenVisible { get; }
        ICommand NavigateToHelpCenter { get; }
        ICommand NavigateToSupportPage { get; }
        ICommand NavigateToCommunityPage { get; }
        ICommand NavigateToPrivacyPolicy { get; }
        ICommand NavigateToTermsOfUse { get; }
        ICommand NavigateToNotificationSettings { get; }
        ICommand NavigateToContactsPage { get; }
        ICommand NavigateToPerformancePage { get; }
        ICommand SignOut { get; }
        string UserDisplayName { get; }
        string UserImagePlaceholderText { get; }
        string UserImageUrl { get; set; }
        string AppVersion { get; }
        /// <summary>
        /// Community, contacts and performance each have a settable visibility flag, while
        /// IsAddToHomeScreenVisible is get-only and is decided inside the implementation.
        /// </summary>
        bool IsCommunityVisible { get; set; }
        bool IsContactsVisible { get; set; }
        bool IsPerformanceVisible { get; set; }
        string UserEmail { get; set; }
        bool IsSwitchWorkSpaceDisplayVisible { get; set; }
        ICommand NavigateToSwitchWorkSpace { get; }
        bool IsCurrentWorkSpaceDisplayVisible { get; set; }
        WorkSpaceUserDisplayModel CurrentWorkSpaceDisplayModel { get; set; }
        string PageTitle { get; set; }
    }
}
