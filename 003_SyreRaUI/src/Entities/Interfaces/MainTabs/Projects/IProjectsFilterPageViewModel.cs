/*
 * Project filter contract: get-only groups of selectable filter items under string keys, and a
 * command that applies the changes.
 */
using System.Windows.Input;
using SyreRa.Components.DisplayModels;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects;

public interface IProjectsFilterPageViewModel : INavigatingViewModel
{
    ObservableRangeCollection<Grouping<string, SelectableItemDisplayModel>> FilterGroups { get; }

    ICommand AdjustFilters { get; }
}
