/*
 * Declares the landing page for project conversations. It exposes search state, two empty-state
 * flags and a refresh command. Three navigation commands lead to filtering, a project's
 * conversations and project selection, all fed by one observable list of ConversationDisplayModel.
 */
using System.Windows.Input;
using SyreRa.UI.Entities.DisplayModels.Communications;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Communications;

public interface ICommunicationsPageViewModel : INavigatingViewModel
{
    bool ShowNoConversationsScreen { get; set; }

    bool ShowNoMatchesFoundScreen { get; set; }

    string? SearchBarText { get; set; }

    ICommand CancelSearch { get; }

    ICommand SearchCommunications { get; }

    ICommand NavigateToFilterProjects { get; }

    ICommand NavigateToProjectConversations { get; }

    ICommand NavigateToSelectProject { get; }

    ICommand RefreshData { get; }

    /// <summary>
    /// ObservableRangeCollection from MvvmHelpers can add or replace many items with a single
    /// change notification. The setter also lets the whole list be replaced.
    /// </summary>
    ObservableRangeCollection<ConversationDisplayModel> LatestProjectConversations { get; set; }
}
