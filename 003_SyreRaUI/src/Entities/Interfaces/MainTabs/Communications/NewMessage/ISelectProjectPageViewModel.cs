/*
 * Declares a searchable, refreshable project picker used before composing a message. It lists
 * ProjectBasicInfo items and uses the CommentType enum as its title, with separate empty-state
 * flags for no projects and no search matches.
 */
using System.Windows.Input;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Projects;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Communications.NewMessage;

public interface ISelectProjectPageViewModel : INavigatingViewModel
{
    bool ShowNoMatchesFoundScreen { get; set; }

    string? SearchBarText { get; set; }

    CommentType PageTitle { get; set; }

    ICommand CancelSearch { get; }

    ICommand SearchItems { get; }

    ICommand NavigateToComposeNewMessage { get; }

    ICommand RefreshData { get; }

    /// <summary>
    /// Settable, so the whole project list can be replaced as well as edited in place through the
    /// range methods.
    /// </summary>
    ObservableRangeCollection<ProjectBasicInfo> Projects { get; set; }

    bool ShowNoProjectsScreen { get; set; }
}
