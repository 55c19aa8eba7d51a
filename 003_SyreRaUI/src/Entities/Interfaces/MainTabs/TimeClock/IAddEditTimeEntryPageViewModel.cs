/*
 * Defines the model for adding or editing a time entry. Clock-in, clock-out and total hours are
 * nullable time spans, and each has a command that fires when its value is picked. The entry date
 * is nullable as well. Text fields carry the chosen employee, entry type, project and activity,
 * all picked through one selectable-page command.
 */
using SyreRa.UI.Entities.DisplayModels.TimeClock;
using System;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock
{
    public interface IAddEditTimeEntryPageViewModel : INavigatingViewModel
    {
        TimeSpan? ClockInDisplay { get; set; }
        TimeSpan? ClockOutDisplay { get; set; }
        bool CanManageTimeClock { get; set; }
        ICommand ClockInValueSelected { get; }
        ICommand ClockOutValueSelected { get; }
        string DateFormat { get; }
        DateTime? EntryDate { get; set; }
        bool IsTimeZoneWarningVisible { get; set; }
        /// <summary>
        /// Both flags are plain settable values, so the implementation keeps them in step with the
        /// time fields.
        /// </summary>
        bool IsTotalHoursNegative { get; set; }
        bool IsReasonForChangeVisible { get; set; }
        string Note { get; }
        string SelectedEmployeeName { get; set; }
        string SelectedEntryTypeName { get; set; }
        string SelectedProjectName { get; set; }
        string SelectedActivityName { get; set; }
        string ReasonForChange { get; set; }
        TimeSpan? TotalHoursDisplay { get; set; }
        ICommand UpdateTimeClockEntry { get; }
        ICommand NavigateToSelectablePage { get; }
        ICommand TotalHoursValueSelected { get; }
        bool IsEditingLiveEntry { get; set; }
    }
}
