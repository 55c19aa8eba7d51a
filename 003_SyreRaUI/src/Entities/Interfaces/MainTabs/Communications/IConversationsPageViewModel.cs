/*
 * Declares a project's conversation list page. It has toolbar visibility flags, search state and
 * two empty-state flags. A ProjectStatus value, a menu of ItemType entries and six commands cover
 * search, composing, more conversations, notification settings, opening a thread and refresh.
 */
using System.Windows.Input;
using SyreRa.Core.Entities.Enums;
using SyreRa.UI.Entities.DisplayModels.Communications;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Communications;

public interface IConversationsPageViewModel : INavigatingViewModel
{
    bool IsSettingsToolbarItemVisible { get; set; }

    bool ShowNoConversationsScreen { get; set; }

    bool ShowNoMatchesFoundScreen { get; set; }

    bool IsNotificationToolbarItemVisible { get; set; }

    string? SearchBarText { get; set; }

    string? PageTitle { get; set; }

    /// <summary>
    /// ProjectStatus is settable, so whoever sets up the page can record which project status the
    /// list belongs to.
    /// </summary>
    ProjectStatus ProjectStatus { get; set; }

    ICommand CancelSearch { get; }

    ICommand SearchConversations { get; }

    ICommand NavigateToComposeNewMessage { get; }

    ICommand NavigateToMoreConversations { get; }

    ICommand NavigateToNotificationSettings { get; }

    ICommand NavigateToConversationThread { get; }

    ICommand RefreshData { get; }

    /// <summary>
    /// MenuItems is get-only: callers can change its contents but cannot replace the collection
    /// instance, so a binding to it stays attached to the same object.
    /// </summary>
    ObservableRangeCollection<ItemType> MenuItems { get; }

    ObservableRangeCollection<ConversationDisplayModel> ProjectConversations { get; set; }
}
