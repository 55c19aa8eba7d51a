using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The agenda view: the month of the display date as a list, each day that has appointments
    /// with its date and their subjects and times, or "No Events" for an empty month.
    /// </summary>
    internal class AgendaScrollView : ScrollView
    {
        private readonly ISchedulerViewInfo schedulerViewInfo;

        internal AgendaScrollView(ISchedulerViewInfo schedulerViewInfo)
        {
            this.schedulerViewInfo = schedulerViewInfo;
            UpdateAgendaViewSettings();
        }

        /// <summary>
        /// Lists the month's days and appointments again with the agenda view's settings.
        /// </summary>
        internal void UpdateAgendaViewSettings()
        {
            var scheduler = (SfScheduler)schedulerViewInfo;
            var agendaView = scheduler.AgendaView;
            var displayDate = SchedulerViewHelper.GetDisplayDate(scheduler.DisplayDate, scheduler.MinimumDateTime, scheduler.MaximumDateTime);
            var monthStart = new DateTime(displayDate.Year, displayDate.Month, 1);
            var dates = Enumerable.Range(0, DateTime.DaysInMonth(monthStart.Year, monthStart.Month)).Select(day => monthStart.AddDays(day)).ToList();
            var appointments = schedulerViewInfo.UpdateVisibleDates(dates);
            var culture = SchedulerViewHelper.GetCurrentUICultureInfo(scheduler.CalendarType);
            var list = new VerticalStackLayout() { Spacing = 4, Padding = new Thickness(8) };
            foreach (var date in dates)
            {
                var dayAppointments = MonthViewLayout.GetDayAppointments(appointments, date);
                if (dayAppointments.Count == 0)
                {
                    continue;
                }

                var dayStyle = date == DateTime.Today ? scheduler.TodayTextStyle : agendaView.DayHeaderSettings.DayTextStyle;
                list.Add(new Label() { Text = date.ToString(agendaView.DayHeaderSettings.DayFormat, culture) + " " + date.Day.ToString(culture), TextColor = dayStyle.TextColor, FontSize = dayStyle.FontSize, Background = date == DateTime.Today ? scheduler.TodayHighlightBrush : null });
                foreach (var appointment in dayAppointments)
                {
                    var time = appointment.IsAllDay ? SfSchedulerResources.GetLocalizedString("AllDay") : appointment.ActualStartTime.ToString(agendaView.AppointmentTimeFormat, culture) + " - " + appointment.ActualEndTime.ToString(agendaView.AppointmentTimeFormat, culture);
                    list.Add(new Label() { Text = appointment.Subject + "  " + time, Background = appointment.Background, TextColor = scheduler.AppointmentTextStyle.TextColor, FontSize = scheduler.AppointmentTextStyle.FontSize, Padding = new Thickness(6, 2) });
                }
            }

            if (list.Children.Count == 0)
            {
                list.Add(new Label() { Text = SfSchedulerResources.GetLocalizedString("NoEvents"), TextColor = agendaView.NoEventsTextStyle.TextColor, FontSize = agendaView.NoEventsTextStyle.FontSize });
            }

            Content = list;
        }

        /// <summary>
        /// Shows a changed today style.
        /// </summary>
        internal void UpdateTodayStyle()
        {
            UpdateAgendaViewSettings();
        }
    }

    /// <summary>
    /// The busy indicator over the views, below the header.
    /// </summary>
    internal class SchedulerBusyIndicatorLayout : Grid
    {
        internal SchedulerBusyIndicatorLayout(double headerHeight)
        {
            Add(new ActivityIndicator() { IsRunning = true, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center });
            UpdateTopPadding(headerHeight);
        }

        /// <summary>
        /// Keeps the indicator below a header of the height.
        /// </summary>
        internal void UpdateTopPadding(double headerHeight)
        {
            Padding = new Thickness(0, headerHeight, 0, 0);
        }
    }

    /// <summary>
    /// Ends a drag of an appointment. The views that start a drag (the day, week and timeline
    /// views) are not in this build, so no drag is under way here.
    /// </summary>
    internal class DragAndDropController
    {
        private readonly IDragAndDropInfo dragAndDropInfo;

        internal DragAndDropController(IDragAndDropInfo dragAndDropInfo)
        {
            this.dragAndDropInfo = dragAndDropInfo;
        }

        /// <summary>
        /// Gets a value indicating whether an appointment is being dragged.
        /// </summary>
        internal bool IsDragging { get; private set; }

        /// <summary>
        /// Drops the dragged appointment where it is.
        /// </summary>
        internal void ProcessOnDrop()
        {
            IsDragging = false;
        }
    }

    /// <summary>
    /// The smart scheduler's assist view, measured and arranged over the whole scheduler.
    /// </summary>
    internal class AssistViewControlView : ContentView
    {
        internal void MeasureView(double width, double height)
        {
            Measure(width, height);
        }

        internal void ArrangeView(Rect bounds)
        {
            Arrange(bounds);
        }
    }

    /// <summary>
    /// The smart scheduler's button, measured and arranged over the whole scheduler.
    /// </summary>
    internal class SfButtonView : ContentView
    {
        internal void MeasureView(double width, double height)
        {
            Measure(width, height);
        }

        internal void ArrangeView(Rect bounds)
        {
            Arrange(bounds);
        }

        internal void UpdateFlowDirection(bool isRTL)
        {
            FlowDirection = isRTL ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }
    }
}
