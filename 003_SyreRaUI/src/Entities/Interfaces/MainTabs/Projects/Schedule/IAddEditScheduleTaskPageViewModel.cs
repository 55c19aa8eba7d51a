/*
 * Contract for adding or editing a schedule task. It holds the name, dates as strings, work days,
 * percent complete, public and private notes, assignees, a move above or below position, and flags
 * for editing, the done button and dependent-task updates. Commands save the task, edit assignees,
 * change dates or work days, and open the sequence page.
 */
using SyreRa.UI.Entities.DisplayModels.Defaults;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule
{
    public interface IAddEditScheduleTaskPageViewModel : INavigatingViewModel
    {
        string PageTitle { get; set; }
        bool ShouldUpdateDependentTasks { get; set; }
        bool CanEditScheduleTask { get; set; }
        bool IsDoneToolBarItemVisible { get; set; }
        bool IsAssigneeListEmpty { get; set; }
        bool IsMoveBelowRowVisible { get; set; }
        ObservableRangeCollection<SelectableUserDisplayModel> AssignedUsers { get; set; }
        /// <summary>
        /// Start and finish dates are strings, so parsing and formatting are left to the
        /// implementer.
        /// </summary>
        string FinishDate { get; set; }
        ICommand NavigateToEditAssignees { get; }
        string PrivateNotes { get; set; }
        string PublicNotes { get; set; }
        /// <summary>
        /// PercentComplete and WorkDays are plain ints, and this contract puts no range on either
        /// of them.
        /// </summary>
        int PercentComplete { get; set; }
        ICommand SaveScheduleTask { get; }
        string StartDate { get; set; }
        string TaskName { get; set; }
        ICommand ToggleAssigneeConfirmation { get; }
        int WorkDays { get; set; }
        ICommand EditingWorkDaysStarted { get; }
        ICommand CalculateFinishDateBasedOnWorkDays { get; }
        ICommand ModifyFinishDate { get; }
        ICommand ModifyStartDate { get; }
        bool IsUpdateDependentTaskSwitchVisible { get; set; }
        string MoveAboveOrBelowTaskName { get; set; }
        string MoveAboveOrBelowLabelName { get; set; }
        ICommand NavigateToMoveScheduleTaskSequencePage { get; }
    }
}
