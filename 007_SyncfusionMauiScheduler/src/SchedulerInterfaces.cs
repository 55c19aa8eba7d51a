using System;
using System.Collections.Generic;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// What the scheduler's layouts read from and call on the scheduler.
    /// </summary>
    internal interface IScheduler : ISchedulerViewInfo
    {
        DayOfWeek FirstDayOfWeek { get; }

        List<SchedulerAppointment>? GetAppointments();

        void UpdateVisibleAppointment();

    }

    /// <summary>
    /// What the views need to show the visible dates and appointments.
    /// </summary>
    internal interface ISchedulerViewInfo : IResourceViewInfo
    {
        SchedulerViews AllowedViews { get; }

        bool AllowViewNavigation { get; }

        CalendarType CalendarType { get; }

        Brush CellBorderBrush { get; }

        Brush TodayHighlightBrush { get; }

        SchedulerTextStyle TodayTextStyle { get; }

        SchedulerTextStyle DisabledDateTextStyle { get; }

        DateTime DisplayDate { get; }

        DateTime? SelectedDate { get; }

        DateTime MinimumDateTime { get; }

        DateTime MaximumDateTime { get; }

        SchedulerDaysView DaysView { get; }

        SchedulerTimelineView TimelineView { get; }

        SchedulerMonthView MonthView { get; }

        bool ShowWeekNumber { get; }

        bool IsRTLLayout { get; }

        SchedulerMonthNavigationDirection NavigationDirection { get; }

        List<DateTime> VisibleDates { get; }

        DragAndDropController? DragAndDropController { get; }

        void ProcessKeyDown(KeyEventArgs e);

        List<SchedulerAppointment> UpdateVisibleDates(List<DateTime> dates);

        void RemoveHeaderButtonFocus();

        List<SchedulerAppointment> GetVisibleAppointments(List<DateTime> dates);

        Color MoreAppointmentIndicatorColor { get; }
    }

    /// <summary>
    /// What the appointment views need to change appointments.
    /// </summary>
    internal interface IAppointmentViewInfo
    {
        bool CanRaiseViewChangedCommand();

        void TriggerViewChangedCommand(SchedulerViewChangedEventArgs args);

        void TriggerSelectionChangedCommand(SchedulerSelectionChangedEventArgs args);

        void RemoveAppointment(SchedulerAppointment appointment);

        void AddChangedOcurrenceAppointment(SchedulerAppointment appointment, DateTime slotStartTime, bool isAllDay);

        SchedulerAppointment? GetParentAppointment(SchedulerAppointment actualAppointment);
    }

    /// <summary>
    /// What the resource views need.
    /// </summary>
    internal interface IResourceViewInfo
    {
        SchedulerView View { get; }

        SchedulerResourceView ResourceView { get; }

        List<SchedulerResource>? SchedulerResources { get; }

        void UpdateResourceLayout(SchedulerView oldView);

        void UpdateResourceViewSettingsChanged(bool updateResourceHeader, bool updateViewLayout, bool updateAppointments);

    }

    /// <summary>
    /// What the resource header needs on mobile.
    /// </summary>
    internal interface IResourceViewMobileInteraction
    {
    }

    /// <summary>
    /// What the agenda view needs.
    /// </summary>
    internal interface IAgendaViewInfo
    {
        SchedulerAgendaView AgendaView { get; }

        CalendarType CalendarType { get; }

        bool IsRTLLayout { get; }

    }

    /// <summary>
    /// What the week number view needs.
    /// </summary>
    internal interface IWeekHeader
    {
    }

    /// <summary>
    /// What the header needs.
    /// </summary>
    internal interface IHeader
    {
        SchedulerView View { get; }

        SchedulerViews AllowedViews { get; }

        bool ShowAllowedViews { get; }

        CalendarType CalendarType { get; }

        DayOfWeek FirstDayOfWeek { get; }

        Brush CellBorderBrush { get; }

        Brush TodayHighlightBrush { get; }

        SchedulerTextStyle TodayTextStyle { get; }

        SchedulerHeaderView HeaderView { get; }

        SchedulerWeekNumberStyle WeekNumberStyle { get; }

        bool ShowWeekNumber { get; }

        bool ShowNavigationArrows { get; }

        bool ShowDatePickerButton { get; }

        bool ShowTodayButton { get; }

        bool IsRTLLayout { get; }

        string AutomationId { get; }

        void UpdateHeaderDisplayDate(DateTime date);

        void MoveToToday();

        void MoveToPreviousView();

        void MoveToNextView();

        void OpenAllowedViews();

        void OpenCalendarView();

        void CloseCalendarView();

        void AddAllowedViewsDropDown();

        void AddCalendarViewDropDown();

        void OnDoubleTappedCallBack(SchedulerDoubleTappedEventArgs args);

        void OnLongPressedCallBack(SchedulerLongPressedEventArgs args);

        List<DateTime> VisibleDates { get; }

        SchedulerMonthNavigationDirection NavigationDirection { get; }

        int DaysViewNumberOfVisibleDays { get; }

        int TimelineViewNumberOfVisibleDays { get; }

        int NumberOfVisibleWeeks { get; }
    }

    /// <summary>
    /// The callbacks the views raise on a tap, double tap or long press.
    /// </summary>
    internal interface ISchedulerTouchGesture
    {
        void OnTappedCallBack(SchedulerTappedEventArgs args, bool isAppointmentTapped);

    }

    /// <summary>
    /// The keys the scheduler handles.
    /// </summary>
    internal interface ISchedulerKeyListener
    {
    }

    /// <summary>
    /// What all views share.
    /// </summary>
    internal interface ISchedulerCommon
    {
        SchedulerView View { get; set; }

        SchedulerViews AllowedViews { get; }

        Color SchedulerHoverColor { get; }

        Color AgendaViewAppointmentTextColor { get; }

        bool IsRTLLayout { get; }
    }

    /// <summary>
    /// What the view header needs.
    /// </summary>
    internal interface IViewHeader
    {
    }

    /// <summary>
    /// What drag and drop needs.
    /// </summary>
    internal interface IDragAndDropInfo
    {
    }

    /// <summary>
    /// What the reminders need.
    /// </summary>
    internal interface IReminderInfo
    {
        List<SchedulerAppointment>? Appointments { get; }

        void RaiseReminderAlertOpening(ReminderAlertOpeningEventArgs args);

    }

    /// <summary>
    /// What the interactions need.
    /// </summary>
    internal interface IInteractionInfo
    {
        void TriggerSchedulerInteractionEvent(bool isTapped, int tapCount, DateTime? date, SchedulerElement element);

    }

    /// <summary>
    /// A scheduler that shows an AI assist view.
    /// </summary>
    internal interface IAiAssistViewLayout
    {
        bool IsSmartScheduler { get; }

        void AddAIAssistViewLayout();
    }
}
