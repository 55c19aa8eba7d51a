/*
 * Defines a task filter page: selectable options grouped under string headers, a command to
 * persist the chosen filter and a command to finish.
 */
using SyreRa.Components.DisplayModels;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Tasks
{
    public interface ITasksFilterPageViewModel : INavigatingViewModel
    {
        ICommand PersistTaskFilter { get; }
        ICommand DoneFilter { get; }
        ObservableRangeCollection<Grouping<string, SelectableItemDisplayModel>> TaskItemsFilterDisplayList { get; set; }
    }
}
