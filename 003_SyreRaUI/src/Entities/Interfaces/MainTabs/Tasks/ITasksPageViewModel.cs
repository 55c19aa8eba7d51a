/*
 * Defines the task list page model: a header label, a refreshable list of task items, a no-matches
 * flag, and navigation to task details or the filter page.
 */
using SyreRa.UI.Entities.DisplayModels.Tasks;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Tasks
{
    public interface ITasksPageViewModel : INavigatingViewModel
    {
        string ListHeaderLabelText { get; set; }
        ICommand NavigateToTaskDetails { get; }
        ICommand NavigateToTasksFilterPage { get; }
        ICommand RefreshTasksList { get; }
        bool ShowNoMatchesFoundScreen { get; set; }
        ObservableRangeCollection<TaskItemDisplayModel> TasksDisplayList { get; }
    }
}
