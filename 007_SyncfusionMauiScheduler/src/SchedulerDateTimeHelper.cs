using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Date helpers of the views: the current month's dates, week starts and numbers, and the
    /// scheduler's time zone.
    /// </summary>
    internal static class SchedulerDateTimeHelper
    {
        /// <summary>
        /// Converts a time from its time zone into the scheduler's; without a scheduler time zone
        /// the time stays as it is.
        /// </summary>
        internal static DateTime ConvertDateTimeToSchedulerTimeZone(DateTime date, TimeZoneInfo sourceTimeZone, TimeZoneInfo? schedulerTimeZone)
        {
            if (schedulerTimeZone == null || schedulerTimeZone.Equals(sourceTimeZone))
            {
                return date;
            }

            return TimeZoneInfo.ConvertTime(DateTime.SpecifyKind(date, DateTimeKind.Unspecified), sourceTimeZone, schedulerTimeZone);
        }

        /// <summary>
        /// Gets the visible dates that fall in the month of the middle visible date, which is the
        /// month shown.
        /// </summary>
        internal static List<DateTime> GetCurrentMonthDates(List<DateTime> visibleDates)
        {
            if (visibleDates.Count == 0)
            {
                return visibleDates;
            }

            var middleDate = visibleDates[visibleDates.Count / 2];
            return visibleDates.Where(date => date.Month == middleDate.Month && date.Year == middleDate.Year).ToList();
        }

        /// <summary>
        /// Gets the first date of the first visible week.
        /// </summary>
        internal static DateTime GetWeekStartDate(List<DateTime> visibleDates)
        {
            return visibleDates.Count > 0 ? visibleDates[0] : DateTime.Today;
        }

        /// <summary>
        /// Gets the number of dates a view covers: a day or the set number of days, a week, or the
        /// month view's weeks.
        /// </summary>
        internal static int GetViewDatesCount(SchedulerView view, int numberOfVisibleDays, int numberOfVisibleWeeks, SchedulerWeekDays nonWorkingDays)
        {
            switch (view)
            {
                case SchedulerView.Day:
                case SchedulerView.TimelineDay:
                    return numberOfVisibleDays > 0 ? numberOfVisibleDays : 1;
                case SchedulerView.Week:
                case SchedulerView.WorkWeek:
                case SchedulerView.TimelineWeek:
                case SchedulerView.TimelineWorkWeek:
                    return numberOfVisibleDays > 0 ? numberOfVisibleDays : 7;
                case SchedulerView.Month:
                    return numberOfVisibleWeeks * 7;
                case SchedulerView.TimelineMonth:
                    // Six weeks always hold the whole month; its own dates are picked out later.
                    return 42;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Gets the visible dates from the start date: a whole-week count starts on the first day
        /// of the week, fewer dates start on the date itself; non-working days are left out where
        /// the view leaves them out.
        /// </summary>
        internal static List<DateTime> GetVisibleDates(DateTime startDate, SchedulerWeekDays nonWorkingDays, DayOfWeek firstDayOfWeek, int count, bool hideNonWorkingDays)
        {
            var start = startDate.Date;
            if (count >= 7 && count % 7 == 0)
            {
                start = start.AddDays(-(((int)start.DayOfWeek - (int)firstDayOfWeek + 7) % 7));
            }

            var dates = Enumerable.Range(0, count).Select(day => start.AddDays(day));
            if (nonWorkingDays != SchedulerWeekDays.None || hideNonWorkingDays)
            {
                dates = dates.Where(date => !nonWorkingDays.HasFlag((SchedulerWeekDays)(1 << (int)date.DayOfWeek)));
            }

            return dates.ToList();
        }

        /// <summary>
        /// Gets the start date of the view after the one that holds the date.
        /// </summary>
        internal static DateTime GetNextViewStartDate(SchedulerView view, int numberOfVisibleDays, int numberOfVisibleWeeks, DateTime date, SchedulerWeekDays nonWorkingDays)
        {
            return GetViewStartDate(view, numberOfVisibleDays, numberOfVisibleWeeks, date, nonWorkingDays, 1);
        }

        /// <summary>
        /// Gets the start date of the view before the one that holds the date.
        /// </summary>
        internal static DateTime GetPreviousViewStartDate(SchedulerView view, int numberOfVisibleDays, int numberOfVisibleWeeks, DateTime date, SchedulerWeekDays nonWorkingDays)
        {
            return GetViewStartDate(view, numberOfVisibleDays, numberOfVisibleWeeks, date, nonWorkingDays, -1);
        }

        /// <summary>
        /// Gets the ISO week number of the date.
        /// </summary>
        internal static int GetWeekNumberOfYear(DateTime date)
        {
            return ISOWeek.GetWeekOfYear(date);
        }

        private static DateTime GetViewStartDate(SchedulerView view, int numberOfVisibleDays, int numberOfVisibleWeeks, DateTime date, SchedulerWeekDays nonWorkingDays, int direction)
        {
            if ((view == SchedulerView.Month && numberOfVisibleWeeks == 6) || view == SchedulerView.TimelineMonth)
            {
                return new DateTime(date.Year, date.Month, 1).AddMonths(direction);
            }

            return date.Date.AddDays(direction * GetViewDatesCount(view, numberOfVisibleDays, numberOfVisibleWeeks, nonWorkingDays));
        }
    }

    /// <summary>
    /// Sizes of the resource headers.
    /// </summary>
    internal static class ResourceViewHelper
    {
        /// <summary>
        /// Gets a value indicating whether the scheduler has resources to show.
        /// </summary>
        internal static bool CanShowResourceView(IResourceViewInfo viewInfo)
        {
            return viewInfo.SchedulerResources != null && viewInfo.SchedulerResources.Count > 0 && viewInfo.View != SchedulerView.Month && viewInfo.View != SchedulerView.Agenda;
        }

        /// <summary>
        /// Gets the height of the resource header; -1 gives the default of 50.
        /// </summary>
        internal static double GetResourceHeaderHeight(double resourceHeaderHeight)
        {
            return resourceHeaderHeight < 0 ? 50 : resourceHeaderHeight;
        }

        /// <summary>
        /// Gets the width of the timeline views' resource column; -1 gives the default of 100.
        /// </summary>
        internal static double GetTimelineResourceHeaderWidth(double resourceHeaderWidth)
        {
            return resourceHeaderWidth < 0 ? 100 : resourceHeaderWidth;
        }
    }

    /// <summary>
    /// Finds the date at a point of the month view.
    /// </summary>
    internal static class SelectionHelper
    {
        /// <summary>
        /// Gets the date of the month cell at the point: the column from the x position, and,
        /// unless only the column counts (the view header), the row from the y position. Hidden
        /// leading and trailing dates give null.
        /// </summary>
        internal static DateTime? GetMonthViewSelectedDate(Point point, SchedulerMonthView monthView, bool isViewHeader, List<DateTime> visibleDates, double width, double height)
        {
            if (visibleDates.Count == 0 || width <= 0)
            {
                return null;
            }

            var columns = Math.Min(7, visibleDates.Count);
            var rows = (int)Math.Ceiling(visibleDates.Count / (double)columns);
            var column = Math.Clamp((int)(point.X / (width / columns)), 0, columns - 1);
            var row = isViewHeader || height <= 0 ? 0 : Math.Clamp((int)(point.Y / (height / rows)), 0, rows - 1);
            var index = (row * columns) + column;
            if (index >= visibleDates.Count)
            {
                return null;
            }

            var date = visibleDates[index];
            if (!monthView.ShowLeadingAndTrailingDates && !SchedulerDateTimeHelper.GetCurrentMonthDates(visibleDates).Contains(date))
            {
                return null;
            }

            return date;
        }
    }

    /// <summary>
    /// Keeps the time regions in the scheduler's time zone.
    /// </summary>
    internal static class TimeRegionHelper
    {
        /// <summary>
        /// Sets each time region's actual start and end in the scheduler's time zone.
        /// </summary>
        internal static void UpdateTimeRegions(TimeZoneInfo? timeZone, IEnumerable<SchedulerTimeRegion>? timeRegions)
        {
            if (timeRegions == null)
            {
                return;
            }

            foreach (var region in timeRegions)
            {
                region.ActualStartTime = ConvertDateTimeToSchedulerTimeZone(region.StartTime, timeZone);
                region.ActualEndTime = ConvertDateTimeToSchedulerTimeZone(region.EndTime, timeZone);
            }

            static DateTime ConvertDateTimeToSchedulerTimeZone(DateTime date, TimeZoneInfo? timeZone) => SchedulerDateTimeHelper.ConvertDateTimeToSchedulerTimeZone(date, TimeZoneInfo.Local, timeZone);
        }
    }

    /// <summary>
    /// State of the appointment views.
    /// </summary>
    internal static class AppointmentsViewHelper
    {
        /// <summary>
        /// Gets a value indicating whether an appointment is being dragged.
        /// </summary>
        internal static bool IsAppointmentDragging(DragAndDropController? dragAndDropController)
        {
            return dragAndDropController != null && dragAndDropController.IsDragging;
        }
    }
}
