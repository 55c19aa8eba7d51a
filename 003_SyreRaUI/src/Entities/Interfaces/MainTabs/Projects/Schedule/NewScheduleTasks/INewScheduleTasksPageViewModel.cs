/*
 * Defines the contract for a schedule-tasks page model: a filterable task list, a refresh command,
 * and flags that choose between the list, a no-matches screen and a no-schedules screen.
 */
using SyreRa.UI.Entities.DisplayModels.Projects.NewScheduleTasks;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks
{
    public interface INewScheduleTasksPageViewModel : IScheduleBaseViewModel, INavigatingViewModel
    {
        bool ShowNoMatchesFoundScreen { get; set; }
        string SelectedTaskFilterText { get; set; }
        /// <summary>
        /// Each Grouping pairs a string header with its task items, so the list binds as grouped
        /// sections.
        /// </summary>
        ObservableRangeCollection<Grouping<string, NewScheduleTaskItemDisplayModel>> ScheduleTasksDisplayList { get; set; }
        ICommand RefreshScheduleTasks { get; }
        bool IsScheduleInDraftMode { get; set; }
        ICommand NavigateToScheduleCalendar { get; }
        bool ShowNoSchedulesScreen { get; set; }
    }
}
