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
        /// Gets the ISO week number of the date.
        /// </summary>
        internal static int GetWeekNumberOfYear(DateTime date)
        {
            return ISOWeek.GetWeekOfYear(date);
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
