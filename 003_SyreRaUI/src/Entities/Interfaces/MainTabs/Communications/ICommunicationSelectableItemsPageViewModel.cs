/*
 * Declares a searchable, refreshable list page whose items are ProjectEntity values. It has two
 * empty-state flags: one for a search with no results and one for no communications at all.
 */
using System.Windows.Input;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Projects;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Communications;

public interface ICommunicationSelectableItemsPageViewModel : INavigatingViewModel
{
    bool ShowNoMatchesFoundScreen { get; set; }

    string? SearchBarText { get; set; }

    /// <summary>
    /// PageTitle is typed as the CommentType enum rather than text, so any display string has to be
    /// derived from the enum value.
    /// </summary>
    CommentType PageTitle { get; set; }

    ICommand CancelSearch { get; }

    ICommand SearchItems { get; }

    ICommand NavigateToConversation { get; }

    ICommand RefreshData { get; }

    ObservableRangeCollection<ProjectEntity> CommunicationItems { get; set; }

    /// <summary>
    /// This flag is kept apart from ShowNoMatchesFoundScreen, so the view can show a different
    /// message for "nothing exists" and "search matched nothing".
    /// </summary>
    bool ShowNoCommunicationsScreen { get; set; }
}
