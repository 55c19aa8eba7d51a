/*
 * Declares the project list page. It has projects grouped under string keys, search text with
 * text-changed and cancel commands, filter, details and refresh commands, and two get-only
 * empty-state flags.
 */
using System.Windows.Input;
using SyreRa.UI.Entities.DisplayModels.Projects;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects;

public interface IProjectsPageViewModel : INavigatingViewModel
{
    ICommand CancelSearch { get; }

    ICommand NavigateToFilter { get; }

    ICommand NavigateToProjectDetails { get; }

    ObservableRangeCollection<Grouping<string, ProjectItemDisplayModel>> Projects { get; }

    ICommand RefreshData { get; }

    string? SearchText { get; set; }

    /// <summary>
    /// Both empty-state flags are get-only here, so implementations work them out and bindings can
    /// only read them.
    /// </summary>
    bool ShowNoProjectsScreen { get; }

    bool ShowNoMatchesFoundScreen { get; }

    ICommand TextChanged { get; }
}
