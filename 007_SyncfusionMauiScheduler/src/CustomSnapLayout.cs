using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// A view of the scheduler that can be drawn again.
    /// </summary>
    internal interface INotifySchedulerLayout
    {
        void InvalidateDrawView(object? item);
    }

    /// <summary>
    /// A month view of the scheduler.
    /// </summary>
    internal interface INotifyMonthLayout : INotifySchedulerLayout
    {
        void OnAppointmentIndicatorCountChanged();
    }

    /// <summary>
    /// Holds views side by side and shows the one at CurrentChildIndex over its whole width.
    /// </summary>
    internal class SnapLayout : SchedulerLayout
    {
        /// <summary>
        /// Gets or sets the index of the child shown.
        /// </summary>
        internal int CurrentChildIndex { get; set; }

        internal override Size LayoutMeasure(double widthConstraint, double heightConstraint)
        {
            foreach (var child in Children)
            {
                child.Measure(widthConstraint, heightConstraint);
            }

            return new Size(double.IsFinite(widthConstraint) ? widthConstraint : 0, double.IsFinite(heightConstraint) ? heightConstraint : 0);
        }

        internal override Size LayoutArrangeChildren(Rect bounds)
        {
            for (var index = 0; index < Children.Count; index++)
            {
                Children[index].Arrange(new Rect(bounds.X + ((index - CurrentChildIndex) * bounds.Width), bounds.Y, bounds.Width, bounds.Height));
            }

            return bounds.Size;
        }
    }

    /// <summary>
    /// Hosts the view of the scheduler's current view type: it works out the visible dates from the
    /// display date, hands them to the scheduler, and passes the scheduler's changes to the view.
    /// The month view is built here; the day, week and timeline views' controls are not in this
    /// build, so those views show no cells.
    /// </summary>
    internal class CustomSnapLayout : SnapLayout
    {
        private readonly ISchedulerViewInfo schedulerViewInfo;
        private MonthViewLayout? monthView;

        internal CustomSnapLayout(ISchedulerViewInfo schedulerViewInfo, SchedulerView? oldView = null)
        {
            this.schedulerViewInfo = schedulerViewInfo;
            BuildView();
        }

        /// <summary>
        /// Builds the view again for the scheduler's current view and display date.
        /// </summary>
        internal void UpdateViewChange(bool isAllowViewNavigation)
        {
            BuildView();
        }

        /// <summary>
        /// Shows the appointments of the visible dates.
        /// </summary>
        internal void UpdateVisibleAppointment(List<SchedulerAppointment> visibleAppointments)
        {
            monthView?.UpdateAppointments(visibleAppointments);
        }

        /// <summary>
        /// Shows added, removed or reset appointments of the month view.
        /// </summary>
        internal void UpdateMonthAppointmentChange(SchedulerAppointment? appointment, SchedulerAppointment? oldAppointment, string action, bool isReset, DateTime? startDate, DateTime? endDate)
        {
            monthView?.UpdateAppointments(isReset ? new List<SchedulerAppointment>() : schedulerViewInfo.GetVisibleAppointments(schedulerViewInfo.VisibleDates));
        }

        /// <summary>
        /// Shows changed month view settings: its header, cell style or display mode.
        /// </summary>
        internal void UpdateMonthViewSettingsChange(bool isViewHeaderChanged, bool isCellStyleChanged)
        {
            if (schedulerViewInfo.View == SchedulerView.Month)
            {
                BuildView();
            }
        }

        /// <summary>
        /// Shows the selected date.
        /// </summary>
        internal void UpdateSelection()
        {
            monthView?.InvalidateDrawView(null);
        }

        /// <summary>
        /// Shows a changed today style.
        /// </summary>
        internal void UpdateTodayStyles()
        {
            monthView?.InvalidateDrawView(null);
        }

        /// <summary>
        /// Shows a changed style of the disabled dates.
        /// </summary>
        internal void UpdateDisableDatesStyle()
        {
            monthView?.InvalidateDrawView(null);
        }

        /// <summary>
        /// Shows a changed appointment text style.
        /// </summary>
        internal void UpdateAppointmentTextStyleChange()
        {
            monthView?.InvalidateDrawView(null);
        }

        /// <summary>
        /// Shows a changed view header or week number.
        /// </summary>
        internal void UpdateViewHeader(bool isMonthView)
        {
            monthView?.InvalidateDrawView(null);
        }

        /// <summary>
        /// Shows changed time-slot settings; the view is built again.
        /// </summary>
        internal void UpdateTimeSlotSettingsChange(string? propertyName, bool isTimelineView)
        {
            BuildView();
        }

        /// <summary>
        /// Shows a changed time ruler height; the view is built again.
        /// </summary>
        internal void UpdateTimeRulerHeightChange()
        {
            BuildView();
        }

        /// <summary>
        /// Shows a changed scroll orientation of the time slots; the view is built again.
        /// </summary>
        internal void UpdateTimeSlotScrollOrientation()
        {
            BuildView();
        }

        /// <summary>
        /// Shows a changed grouping of the resources; the view is built again.
        /// </summary>
        internal void UpdateResourceGroupType()
        {
            BuildView();
        }

        /// <summary>
        /// Shows changed resource settings; the view is built again.
        /// </summary>
        internal void UpdateResourceSettingsChange()
        {
            BuildView();
        }

        private void BuildView()
        {
            Children.Clear();
            monthView = null;
            CurrentChildIndex = 0;
            var displayDate = SchedulerViewHelper.GetDisplayDate(schedulerViewInfo.DisplayDate, schedulerViewInfo.MinimumDateTime, schedulerViewInfo.MaximumDateTime);
            List<DateTime> visibleDates;
            if (schedulerViewInfo.View == SchedulerView.Month)
            {
                // Whole weeks from the week of the month's first day, six weeks unless the month view
                // shows fewer (then from the week of the display date).
                var weeks = SchedulerViewHelper.GetNumberOfVisibleWeeks(schedulerViewInfo.MonthView);
                var startDate = weeks == 6 ? new DateTime(displayDate.Year, displayDate.Month, 1) : displayDate.Date;
                visibleDates = SchedulerDateTimeHelper.GetVisibleDates(startDate, SchedulerWeekDays.None, ((IHeader)schedulerViewInfo).FirstDayOfWeek, SchedulerDateTimeHelper.GetViewDatesCount(SchedulerView.Month, -1, weeks, SchedulerWeekDays.None), false);
                monthView = new MonthViewLayout(schedulerViewInfo, visibleDates);
                Children.Add(monthView);
            }
            else
            {
                visibleDates = new List<DateTime>() { displayDate.Date };
            }

            var visibleAppointments = schedulerViewInfo.UpdateVisibleDates(visibleDates);
            monthView?.UpdateAppointments(visibleAppointments);
        }
    }
}
