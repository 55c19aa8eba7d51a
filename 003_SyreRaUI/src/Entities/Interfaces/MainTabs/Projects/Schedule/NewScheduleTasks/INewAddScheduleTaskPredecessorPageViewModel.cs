/*
 * Search page contract for picking a schedule task predecessor: predecessor display items, an
 * empty-state flag, and a command to open predecessor editing.
 */
using SyreRa.UI.Entities.DisplayModels.Projects.NewScheduleTasks;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks
{
    public interface INewAddScheduleTaskPredecessorPageViewModel : ISyreRaSearchViewModel
    {
        ObservableRangeCollection<ScheduleTaskPredecessorListItemDisplayModel> ScheduleTasksList { get; set; }
        ICommand NavigateToEditPredecessor { get; }
        bool ShowNoPredecessorsScreen { get; set; }
    }
}
