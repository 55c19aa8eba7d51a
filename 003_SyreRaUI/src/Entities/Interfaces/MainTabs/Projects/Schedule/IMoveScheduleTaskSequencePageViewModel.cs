/*
 * Search page contract for choosing a schedule task's position in sequence: task display items, an
 * empty-state flag, and commands to select a task or open the add or edit page.
 */
using SyreRa.UI.Entities.DisplayModels.Projects.ScheduleTasks;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule
{
    public interface IMoveScheduleTaskSequencePageViewModel : ISyreRaSearchViewModel
    {
        ObservableRangeCollection<ScheduleTaskDetailListItemDisplayModel> ScheduleTasksList { get; set; }
        ICommand HandleScheduleTaskSelected { get; }
        ICommand NavigateToAddEditScheduleTask { get; }
        bool ShowNoItemsScreen { get; set; }
    }
}
