/*
 * Calendar contract for the schedule, built on the schedule base contract. It adds an agenda
 * toggle, a draft flag, initial and selected dates, read-only date bounds, the Syncfusion month
 * display mode, and two task lists: one for all items and one for the selected date.
 */
using SyreRa.UI.Entities.DisplayModels.Projects.ScheduleTasks;
using MvvmHelpers;
using Syncfusion.Maui.Scheduler;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule
{
    public interface IScheduleCalendarPageViewModel : IScheduleBaseViewModel
    {
        /// <summary>
        /// This redeclares PageTitle from IScheduleBaseViewModel; one public property on an
        /// implementing class satisfies both.
        /// </summary>
        string PageTitle { get; set; }
        ICommand NavigateToScheduleList { get; }
        ICommand ShouldShowAgendaView { get; set; }
        bool ShowAgendaView { get; set; }

        bool IsScheduleInDraftMode { get; set; }
        DateTime InitialCalendarDateDisplay { get; set; }
        DateTime SelectedDate { get; set; }
        DateTime MinimumDateTime { get; }
        DateTime MaximumDateTime { get; }
        SchedulerMonthAppointmentDisplayMode DisplayMode { get; set; }
        ObservableCollection<ScheduleCalendarItemDisplayModel> ScheduleTaskItemsList { get; set; }
        /// <summary>
        /// Both lists are plain ObservableCollection rather than ObservableRangeCollection, so they
        /// have no bulk add.
        /// </summary>
        ObservableCollection<ScheduleCalendarItemDisplayModel> SelectedDateScheduleTaskItemsList { get; set; }
    }
}
