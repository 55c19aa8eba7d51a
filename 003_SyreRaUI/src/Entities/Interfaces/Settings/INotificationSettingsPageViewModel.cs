/*
 * Defines the notification settings page: an on/off toggle with a flag for whether it can be
 * changed, a device token flag, summaries of the chosen project group and trigger types, commands
 * to edit each, and a reset.
 */
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.Settings
{
    public interface INotificationSettingsPageViewModel : INavigatingViewModel
    {
        bool HasDeviceToken { get; set; }
        bool CanFilterProjects { get; }
        bool AreNotificationsActive { get; set; }
        bool CanToggleNotifications { get; }
        string SelectedProjectGroupName { get; }
        string SelectedNotificationTriggerTypeNames { get; }
        ICommand ToggleAreNotificationsActive { get; }
        ICommand NavigateToProjectSettingsPage { get; }
        ICommand NavigateToTypeSettingsPage { get; }
        ICommand ResetNotificationSettings { get; }
    }
}
