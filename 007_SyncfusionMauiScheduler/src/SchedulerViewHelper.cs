using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Graphics.Internals;
using DayOfWeek = System.DayOfWeek;
using Rect = Microsoft.Maui.Graphics.Rect;
using Size = Microsoft.Maui.Graphics.Size;
using TimeSpan = System.TimeSpan;
using ITextElement = Syncfusion.Maui.Graphics.Internals.ITextElement;

namespace Syncfusion.Maui.Scheduler
{
    internal static class SchedulerViewHelper
    {
        /// <summary>
        /// Determines and returns the total width of the timeline layout.
        /// </summary>
        /// <param name="schedulerViewInfo">The SchedulerViewInfo instance.</param>
        /// <param name="availableSize">The available width.</param>
        /// <returns></returns>
        /// <param name="totalDates">The holds the total number of visible date count.</param>
        /// <param name="totalResources">The holds the total count of scheduler resources.</param>
        internal static double GetTimelineTotalWidth(ISchedulerViewInfo schedulerViewInfo, double availableSize, int totalDates, int totalResources)
        {
           if (schedulerViewInfo.TimelineView.TimeIntervalWidth != -1d)
           {
                var timeIntervalSize = GetTimeIntervalSize(schedulerViewInfo.TimelineView.TimeIntervalWidth, schedulerViewInfo.View);
                availableSize = (totalDates * timeIntervalSize) * totalResources;
            }

            return availableSize;
        }

        /// <summary>
        /// Method that checks whether the view is timelineview.
        /// </summary>
        /// <param name="view">The scheduler view.</param>
        /// <returns></returns>
        internal static bool IsTimelineView(SchedulerView view)
        {
            return view == SchedulerView.TimelineDay ||
                  view == SchedulerView.TimelineWeek ||
                  view == SchedulerView.TimelineWorkWeek ||
                  view == SchedulerView.TimelineMonth;
        }

        internal static bool IsHorizontalResourceViewDesktop(IResourceViewInfo viewInfo)
        {
#if WINDOWS || MACCATALYST
            return viewInfo.ResourceView.ViewType == SchedulerResourceViewType.Horizontal &&
                viewInfo.SchedulerResources != null && viewInfo.SchedulerResources.Count > 0;
#else
            return false;
#endif
        }

        internal static bool IsHorizontalResourceViewMobile(IResourceViewInfo viewInfo)
        {
            return viewInfo.SchedulerResources != null && viewInfo.SchedulerResources.Count > 0 &&
                (viewInfo.View == SchedulerView.Day || viewInfo.View == SchedulerView.Week || viewInfo.View == SchedulerView.WorkWeek);
        }

        internal static bool IsNonWorkingDaysHidden(ISchedulerViewInfo schedulerViewInfo)
        {
            return schedulerViewInfo.View == SchedulerView.TimelineMonth && schedulerViewInfo.TimelineView.HideNonWorkingDays;
        }

        internal static double HorizontalResourceViewDesktopViewPortWidth(ISchedulerViewInfo viewInfo, double width)
        {
            int count = viewInfo.SchedulerResources != null ? viewInfo.SchedulerResources.Count : 1;

            var visibleResourceCount = viewInfo.ResourceView.VisibleResourceCount <= -1 ?
                count < 3 ? count : 3 : viewInfo.ResourceView.VisibleResourceCount;

            var lastCount = viewInfo.ResourceView.ResourceGroupType == SchedulerResourceGroupType.Date ?
                viewInfo.VisibleDates.Count * count : count;

            return width / visibleResourceCount * lastCount;
        }

        internal static bool IsResourceType(IResourceViewInfo viewInfo)
        {
            return viewInfo.ResourceView.ResourceGroupType == SchedulerResourceGroupType.Resource;
        }

        /// <summary>
        /// To check whether the current view is vertical time slot view.
        /// </summary>
        /// <param name="view">The scheduler view.</param>
        /// <returns></returns>
        internal static bool IsVerticalTimeSlotView(SchedulerView view)
        {
            return view == SchedulerView.Day ||
                   view == SchedulerView.Week ||
                   view == SchedulerView.WorkWeek;
        }

        /// <summary>
        /// To determine whether to show Leading and Trailing dates in visible dates
        /// </summary>
        /// <returns></returns>
        internal static bool ShowLeadingAndTrailingDates(SchedulerMonthView monthView)
        {
            int visibles = GetNumberOfVisibleWeeks(monthView);
            if (visibles == 6)
            {
                return monthView.ShowLeadingAndTrailingDates;
            }

            return true;
        }

        /// <summary>
        /// Method that request a layout for the view.
        /// </summary>
        /// <param name="layout">The snap layout to invalidate measure.</param>

        internal static void InvalidateMeasure(SchedulerLayout layout)
        {
            layout.LayoutMeasure(layout.Width, layout.Height);
            layout.LayoutArrangeChildren(new Rect(0d, 0d, layout.Width, layout.Height));
        }

        internal static void InvalidateMeasure(SchedulerLayout layout, double width, double height)
        {
            layout.LayoutMeasure(width, height);
            layout.LayoutArrangeChildren(new Rect(0d, 0d, width, height));
        }

        internal static void InvalidateMeasure(SnapLayout snapLayout)
        {
           snapLayout.LayoutMeasure(snapLayout.Width, snapLayout.Height);
           snapLayout.LayoutArrangeChildren(new Rect(0d, 0d, snapLayout.Width, snapLayout.Height));
        }

        /// <summary>
        /// Method that returns whether the after view navigation is valid for next dates or not.
        /// </summary>
        /// <param name="visibleDates">Visible date collection.</param>
        /// <param name="schedulerView">Tha scheduler view currently set.</param>
        /// <param name="numberOfVisibleWeeks">The holds the number of visible weeks for the month view.</param>
        /// <param name="selectedDate">The current selected date.</param>
        /// <returns></returns>
        internal static bool IsValidNextDatesNavigation(List<DateTime> visibleDates, SchedulerView schedulerView, int numberOfVisibleWeeks, DateTime selectedDate)
        {
            bool isValid = true;

            switch (schedulerView)
            {
                case SchedulerView.Day:
                case SchedulerView.Week:
                case SchedulerView.TimelineDay:
                case SchedulerView.TimelineWeek:
                case SchedulerView.TimelineMonth:
                    var lastVisibleDate = visibleDates[visibleDates.Count - 1];
                    if (selectedDate.Date <= lastVisibleDate.Date)
                    {
                        isValid = false;
                    }

                    break;
                case SchedulerView.WorkWeek:
                case SchedulerView.TimelineWorkWeek:
                    var mondayDate = visibleDates[0].AddDays(6);
                    if (selectedDate.Date <= mondayDate.Date)
                    {
                        isValid = false;
                    }

                    break;
                case SchedulerView.Month:
                    if (numberOfVisibleWeeks == 6)
                    {
                        var currentDate = visibleDates[visibleDates.Count / 2];
                        if (currentDate.Month >= selectedDate.Month && currentDate.Year == selectedDate.Year || currentDate.Year > selectedDate.Year)
                        {
                            isValid = false;
                        }
                    }
                    else
                    {
                        lastVisibleDate = visibleDates[visibleDates.Count - 1];
                        if (selectedDate.Date <= lastVisibleDate.Date)
                        {
                            isValid = false;
                        }
                    }

                    break;
            }

            return isValid;
        }

        /// <summary>
        /// Method that returns whether the allow view navigation value is set to true or not.
        /// </summary>
        /// <param name="schedulerViewInfo">The ISchedulerViewInfo of the scheduler.</param>
        /// <returns></returns>
        internal static bool IsAllowViewNavigation(ISchedulerViewInfo schedulerViewInfo)
        {
            if (!schedulerViewInfo.AllowViewNavigation)
            {
                return false;
            }
            else if (!schedulerViewInfo.AllowViewNavigation && schedulerViewInfo.AllowedViews.HasFlag(SchedulerViews.Default))
            {
                return false;
            }
            else if (schedulerViewInfo.View == SchedulerView.Agenda)
            {
                if (schedulerViewInfo.AllowedViews.HasFlag(SchedulerViews.Day) || schedulerViewInfo.AllowedViews.HasFlag(SchedulerViews.TimelineDay))
                {
                    return true;
                }
                else
                    return false;
            }
            else
            {
                if (!SchedulerViewHelper.IsTimelineView(schedulerViewInfo.View))
                {
                    if (!schedulerViewInfo.AllowedViews.HasFlag(SchedulerViews.Day))
                    {
                        return false;
                    }
                }
                else
                {
                    if (!schedulerViewInfo.AllowedViews.HasFlag(SchedulerViews.TimelineDay))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Method that returns the calender.
        /// </summary>
        /// <param name="type">The calendar type.</param>
        internal static System.Globalization.Calendar GetCalendar(string type)
        {
#pragma warning disable CA1303 // Do not pass literals as localized parameters
            switch (type)
            {
                case "Gregorian":
                    return new GregorianCalendar();
                case "Hebrew":
                    return new HebrewCalendar();
                case "Hijri":
                    return new HijriCalendar();
                case "Korean":
                    return new KoreanCalendar();
                case "Persian":
                    return new PersianCalendar();
                case "Taiwan":
                    return new TaiwanCalendar();
                case "ThaiBuddhist":
                    return new ThaiBuddhistCalendar();
                case "Japanese":
                    return new JapaneseCalendar();
                case "UmAlQura":
                    return new UmAlQuraCalendar();
                default:
                    return CultureInfo.CurrentUICulture.DateTimeFormat.Calendar;
            }
#pragma warning restore CA1303 // Do not pass literals as localized parameters
        }

        /// <summary>
        /// Method that returns the culture info.
        /// </summary>
        /// <param name="type">The calendar type.</param>
        internal static CultureInfo? GetCultureInfo(string type)
        {
            if (type == "Gregorian")
            {
                return CultureInfo.CurrentUICulture;
            }

            string language = GetLanguage(type);
            if (string.IsNullOrEmpty(language))
            {
                return CultureInfo.CurrentUICulture;
            }

            CultureInfo culture = CultureInfo.CreateSpecificCulture(language);
            culture.DateTimeFormat.Calendar = GetCalendar(type);
            return culture;
        }

        /// <summary>
        /// Method that returns the calendar based on language.
        /// </summary>
        /// <param name="type">The calendar type.</param>
        internal static string GetLanguage(string type)
        {
#pragma warning disable CA1303 // Do not pass literals as localized parameters
            switch (type)
            {
                case "Hebrew":
                    return "he-IL";
                case "Hijri":
                case "UmAlQura":
                    return "ar-SA";
                case "Persian":
                    return "fa";
                case "ThaiBuddhist":
                    return "th-TH";
                case "Taiwan":
                    return "zh-TW";
                case "Korean":
                    return "ko-KR";
                case "Japanese":
                    return "ja-JP";
                default:
                    return string.Empty;
            }
#pragma warning restore CA1303 // Do not pass literals as localized parameters
        }

        internal static bool IsSmartScheduler(IAiAssistViewLayout? viewLayout) {
            return viewLayout != null && viewLayout.IsSmartScheduler ? true : false;
        }

        internal static CultureInfo GetCurrentUICultureInfo(CalendarType calendarType)
        {
            CultureInfo? culture = GetCultureInfo(calendarType.ToString());
            if (SchedulerViewHelper.IsDefaultCalendar(calendarType))
            {
                return SfSchedulerResources.CultureInfo;
            }
            else
            {
                return culture!;
            }
        }

        internal static bool IsDefaultCalendar(CalendarType type)
        {
            if (type == CalendarType.Gregorian)
            {
                return true;
            }

            return false;
        }

        [UnconditionalSuppressMessage("Trimming", "IL2072", Justification = "Type is known to have a public parameterless constructor.")]
        internal static object CreateCustomObject(object? obj)
        {
            var type = obj!.GetType();
            return CreateInstance(type);
        }

        internal static object CreateInstance([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicParameterlessConstructor | DynamicallyAccessedMemberTypes.PublicProperties)] Type type)
        {
            return Activator.CreateInstance(type)!;
        }

        [UnconditionalSuppressMessage("Trimming", "IL2067", Justification = "Type is known to have a public parameterless constructor.")]
        internal static PropertyInfo GetPropertyInfo(Type type, object? propName)
        {
            return GetPropertyInfoCustomType(type, propName);
        }

        internal static PropertyInfo GetPropertyInfoCustomType([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties)] Type type, object? propName)
        {
            if (propName == null)
            {
                return null!;
            }

            var property = propName.ToString();
            return type.GetProperty(property!)!;
        }

        [UnconditionalSuppressMessage("Trimming", "IL2067", Justification = "Type is known to have a public parameterless constructor.")]
        internal static PropertyInfo GetPropertyInfo(Type type, object? propName, Type attributeType)
        {
            return GetPropertyInfoCustomType(type, propName, attributeType);
        }

        internal static PropertyInfo GetPropertyInfoCustomType([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties)] Type type, object? propName, Type attributeType)
        {
            if (propName == null)
            {
                return null!;
            }

            var property = propName.ToString();
            return type.GetProperty(property!, attributeType)!;
        }

        /// <summary>
        /// Method that returns whether the previous dates navigation is valid or not.
        /// </summary>
        /// <param name="visibleDates">Visible date collection.</param>
        /// <param name="schedulerView">Tha scheduler view currently set.</param>
        /// <param name="numberOfVisibleWeeks">The holds the number of visible weeks for the month view.</param>
        /// <param name="selectedDate">The current selected date.</param>
        /// <returns></returns>
        internal static bool IsValidPreviousDatesNavigation(List<DateTime> visibleDates, SchedulerView schedulerView, int numberOfVisibleWeeks, DateTime selectedDate)
        {
            bool isValid = true;
            switch (schedulerView)
            {
                case SchedulerView.Day:
                case SchedulerView.Week:
                case SchedulerView.TimelineDay:
                case SchedulerView.TimelineWeek:
                case SchedulerView.TimelineMonth:
                    var firstVisibleDate = visibleDates[0];
                    if (selectedDate.Date >= firstVisibleDate.Date)
                    {
                        isValid = false;
                    }

                    break;
                case SchedulerView.WorkWeek:
                case SchedulerView.TimelineWorkWeek:
                    var fridayDate = visibleDates[visibleDates.Count - 1].AddDays(-6);
                    if (selectedDate.Date >= fridayDate.Date)
                    {
                        isValid = false;
                    }

                    break;
                case SchedulerView.Month:
                    if (numberOfVisibleWeeks == 6)
                    {
                        var currentDate = visibleDates[visibleDates.Count / 2];
                        if ((currentDate.Month <= selectedDate.Month && currentDate.Year == selectedDate.Year) || currentDate.Year < selectedDate.Year)
                        {
                            isValid = false;
                        }
                    }
                    else
                    {
                        firstVisibleDate = visibleDates[0];
                        if (selectedDate.Date >= firstVisibleDate.Date)
                        {
                            isValid = false;
                        }
                    }

                    break;
            }

            return isValid;
        }

        /// <summary>
        /// Method that is used to draw text within rectangle.
        /// </summary>
        /// <param name="canvas">The canvas instance.</param>
        /// <param name="text">The string to be measured.</param>
        /// <param name="textStyle">The <see cref="SchedulerTextStyle"/>.</param>
        /// <param name="rect">The rectangle to draw text.</param>
        /// <param name="horizontalAlignment">The horizontal text alignment.</param>
        /// <param name="verticalAlignment">The vertical text alignment.</param>
        internal static void DrawText(ICanvas canvas, string text, ITextElement textStyle, Rect rect, Microsoft.Maui.Graphics.HorizontalAlignment horizontalAlignment = Microsoft.Maui.Graphics.HorizontalAlignment.Left, Microsoft.Maui.Graphics.VerticalAlignment verticalAlignment = Microsoft.Maui.Graphics.VerticalAlignment.Top)
        {
            if (rect.Height < 0 || rect.Width < 0)
                return;
            canvas.DrawText(text, rect, horizontalAlignment, verticalAlignment, textStyle);
        }

        /// <summary>
        /// Method that is used to draw a recurrence icon.
        /// </summary>
        /// <param name="canvas">The canvas instance.</param>
        /// <param name="rect">The rectangle to be painted.</param>
        /// <param name="color">The colour of the icon to be set.</param>
        /// <param name="size">The size of icon.</param>
        /// <param name="isDeleted">Indicates recurrence reminder dismissed.</param>
        internal static void DrawRecurrenceIcon(ICanvas canvas, Rect rect, Color color, double size, bool isDeleted)
        {
            canvas.StrokeColor = color;
            canvas.StrokeSize = (float)(size / 10);
            var path = new PathF();
            var radius = (float)(size / 2);
            var offset = (float)(size * 0.2);
            var arrowOffset = offset * 2;

            path.MoveTo((float)(rect.X + radius), (float)rect.Y);
            path.LineTo((float)(rect.X + radius + offset), (float)(rect.Y + offset));
            path.LineTo((float)(rect.X + radius), (float)(rect.Y + arrowOffset));

            path.MoveTo((float)(rect.X + radius), (float)(rect.Y + size));
            path.LineTo((float)(rect.X + radius - offset), (float)(rect.Y + size - offset));
            path.LineTo((float)(rect.X + radius), (float)(rect.Y + size - arrowOffset));

            canvas.FillColor = color;
            canvas.FillPath(path);

            canvas.DrawArc((float)(rect.X + offset), (float)(rect.Y + offset), (float)(size - arrowOffset), (float)(size - arrowOffset), 220, 90, true, false);
            canvas.DrawArc((float)(rect.X + offset), (float)(rect.Y + offset), (float)(size - arrowOffset), (float)(size - arrowOffset), 40, 270, true, false);

            if (isDeleted)
            {
                var padding = 2f;
                canvas.DrawLine((float)(rect.X + padding), (float)(rect.Y + padding), (float)(rect.X + size - padding), (float)(rect.Y + size - padding));
            }
        }
        /// <summary>
        /// Method that is used to draw a recurrence icon in center.
        /// </summary>
        /// <param name="canvas">The canvas instance.</param>
        /// <param name="rect">The rectangle to be painted.</param>
        /// <param name="appointment">The appointment.</param>
        /// <param name="textStyle">The scheduler text style.</param>
        /// <param name="isStart">Determines appointment is a start occurrence.</param>
        /// <param name="isEnd">Determines appointment is a end occurrence.</param>
        /// <returns></returns>
        internal static double DrawCenterRecurrenceIcon(Microsoft.Maui.Graphics.ICanvas canvas, Rect rect, SchedulerAppointment appointment, SchedulerTextStyle textStyle, bool isStart, bool isEnd)
        {
            var padding = 2;
            var spacing = (rect.Height - textStyle.FontSize) / 2;
            var actualheight = textStyle.FontSize + padding;
            var xPosition = isStart ? isEnd ? rect.X + GetSpanIconWidth(textStyle.FontSize) : rect.X + padding : isEnd ? rect.X + rect.Width - textStyle.FontSize - GetSpanIconWidth(textStyle.FontSize) : rect.X + rect.Width - textStyle.FontSize - padding;
            var isDeleted = appointment.RecurrenceId != null;
            DrawRecurrenceIcon(canvas, new Rect(xPosition, rect.Y + spacing, textStyle.FontSize, textStyle.FontSize), textStyle.TextColor, textStyle.FontSize, (isDeleted && !appointment.IsOccurrenceReminderDismissed));

            return actualheight;
        }

        internal static double GetSpanIconWidth(double fontSize)
        {
            var spanPadding = 4;
            return fontSize + spanPadding;
        }

        /// <summary>
        /// Method that is used to draw a recurrence icon in time slot.
        /// </summary>
        /// <param name="canvas">The canvas instance.</param>
        /// <param name="rect">The rectangle to be painted.</param>
        /// <param name="appointment">The appointment.</param>
        /// <param name="textStyle">The scheduler text style.</param>
        /// <param name="isStart">Determines appointment is a start occurrence.</param>
        /// <param name="background">The appointment's background.</param>
        /// <param name="borderRadius">The border radius.</param>
        internal static void DrawTimeSlotRecurrenceIcon(ICanvas canvas, Rect rect, SchedulerAppointment appointment, SchedulerTextStyle textStyle, bool isStart, Color background, float borderRadius)
        {
            var padding = 2;
            var defaultBorderRadius = rect.Height * 0.1;
            defaultBorderRadius = (defaultBorderRadius > 2 ? 2 : defaultBorderRadius);
            float reduce = 0.75f;
            double totalReduceWidth = 0;
            // Apply 3/4th of actual reduced width by border value for smooth corners.
            if (borderRadius >= Math.Ceiling(Math.Min(rect.Width / 2, rect.Height / 2)))
            {
                totalReduceWidth = (Math.Ceiling(Math.Min(rect.Width / 2, rect.Height / 2)) * reduce);
            }
            else if (borderRadius > defaultBorderRadius)
            {
                totalReduceWidth = borderRadius * reduce;
            }

            var yPosition = rect.Height - textStyle.FontSize - padding - (totalReduceWidth / 2);
            var xPosition = isStart ? rect.X + ((totalReduceWidth) / 2) : rect.X + rect.Width - textStyle.FontSize - padding - (totalReduceWidth / 2);
            var backgroundPosition = isStart ? (rect.X + padding + ((totalReduceWidth) / 2)) : rect.X + rect.Width - textStyle.FontSize - (padding) - (totalReduceWidth / 2);
            canvas.FillColor = background;
            canvas.FillRoundedRectangle((float)xPosition, (float)(rect.Y + yPosition), (float)(textStyle.FontSize + padding), (float)(textStyle.FontSize + padding), (float)defaultBorderRadius);
            var isDeleted = appointment.RecurrenceId != null;
            DrawRecurrenceIcon(canvas, new Rect(backgroundPosition, rect.Y + yPosition, textStyle.FontSize, textStyle.FontSize), textStyle.TextColor, textStyle.FontSize, (isDeleted && !appointment.IsOccurrenceReminderDismissed));
        }

        /// <summary>
        /// Method that returns the allowed views in order from allowed views flag.
        /// </summary>
        /// <param name="allowedViews">The allowed views.</param>
        internal static List<SchedulerViews> GetAllowedViewCollection(SchedulerViews allowedViews)
        {
            List<SchedulerViews> allowedViewsList = new List<SchedulerViews>();
            SchedulerViews[] schedulerViews = (SchedulerViews[])Enum.GetValues(typeof(SchedulerViews));
            foreach (SchedulerViews schedulerView in schedulerViews)
            {
                if (schedulerView == SchedulerViews.Default)
                {
                    continue;
                }

                if (allowedViews.HasFlag(schedulerView))
                {
                    allowedViewsList.Add(schedulerView);
                }
            }

            return allowedViewsList;
        }

        /// <summary>
        /// Method that returns the non-working days in weekdays value.
        /// </summary>
        /// <param name="view">The scheduler view.</param>
        /// <param name="timeSlotView">The TimeSlotView of the scheduler.</param>
        internal static SchedulerWeekDays GetNonWorkingDays(SchedulerView view, SchedulerTimeSlotView timeSlotView)
        {
            SchedulerWeekDays nonWorkingDays = SchedulerWeekDays.None;
            if (view == SchedulerView.WorkWeek || view == SchedulerView.TimelineWorkWeek || (view == SchedulerView.TimelineMonth && timeSlotView.HideNonWorkingDays))
            {
                nonWorkingDays = timeSlotView.NonWorkingDays;
            }

            return nonWorkingDays;
        }

        /// <summary>
        /// Method that returns the scheduler view from allowed view.
        /// </summary>
        /// <param name="allowedView">The allowed views.</param>
        internal static SchedulerView GetSchedulerViewFromAllowedView(SchedulerViews allowedView)
        {
            switch (allowedView)
            {
                case SchedulerViews.Day:
                    return SchedulerView.Day;
                case SchedulerViews.Week:
                    return SchedulerView.Week;
                case SchedulerViews.WorkWeek:
                    return SchedulerView.WorkWeek;
                case SchedulerViews.Month:
                    return SchedulerView.Month;
                case SchedulerViews.TimelineDay:
                    return SchedulerView.TimelineDay;
                case SchedulerViews.TimelineWeek:
                    return SchedulerView.TimelineWeek;
                case SchedulerViews.TimelineWorkWeek:
                    return SchedulerView.TimelineWorkWeek;
                case SchedulerViews.TimelineMonth:
                    return SchedulerView.TimelineMonth;
                case SchedulerViews.Agenda:
                    return SchedulerView.Agenda;
            }

            return SchedulerView.Day;
        }

        /// <summary>
        /// Method that returns the allowed view from scheduler view.
        /// </summary>
        /// <param name="schedulerView">The scheduler view.</param>
        internal static SchedulerViews GetAllowedViewFromSchedulerView(SchedulerView schedulerView)
        {
            switch (schedulerView)
            {
                case SchedulerView.Day:
                    return SchedulerViews.Day;
                case SchedulerView.Week:
                    return SchedulerViews.Week;
                case SchedulerView.WorkWeek:
                    return SchedulerViews.WorkWeek;
                case SchedulerView.Month:
                    return SchedulerViews.Month;
                case SchedulerView.TimelineDay:
                    return SchedulerViews.TimelineDay;
                case SchedulerView.TimelineWeek:
                    return SchedulerViews.TimelineWeek;
                case SchedulerView.TimelineWorkWeek:
                    return SchedulerViews.TimelineWorkWeek;
                case SchedulerView.TimelineMonth:
                    return SchedulerViews.TimelineMonth;
                case SchedulerView.Agenda:
                    return SchedulerViews.Agenda;

                default:
                    return SchedulerViews.Default;
            }
        }

        /// <summary>
        /// Method that returns the cell padding.
        /// </summary>
        /// <param name="view">The scheduler view.</param>
        internal static double GetCellPadding(SchedulerView view)
        {
            switch (view)
            {
                case SchedulerView.Day:
                    return 10.0;

                case SchedulerView.Week:
                case SchedulerView.WorkWeek:
                    return 3;

                case SchedulerView.Month:
                    return 4.0;

                case SchedulerView.TimelineDay:
                case SchedulerView.TimelineWeek:
                case SchedulerView.TimelineWorkWeek:
                case SchedulerView.TimelineMonth:
                    return 5.0;
            }

            return 3;
        }

        /// <summary>
        /// Method that returns the time interval size.
        /// </summary>
        /// <param name="interval">The time interval.</param>
        /// <param name="view">The scheduler view.</param>
        /// <param name="width">The scheduler width.</param>
        /// <param name="visibleDatesCount">The visible dates count.</param>
        internal static float GetTimeIntervalSize(double interval, SchedulerView view = SchedulerView.Day, double width = 0, int visibleDatesCount = 0)
        {
            if (double.IsNaN(interval))
            {
                return view == SchedulerView.TimelineMonth ? 75 : 50;
            }
            else if (interval == -1)
            {
                return (float)width / visibleDatesCount;
            }

            return (float)interval;
        }


        /// <summary>
        /// Method that returns the view header day text size.
        /// </summary>
        /// <param name="view">The scheduler view.</param>
        /// <param name="size">The view header day text size.</param>
        internal static float GetViewHeaderDayTextSize(SchedulerView view, double size)
        {
            if (size != -1)
            {
                return (float)size;
            }

            return 14;
        }

        /// <summary>
        /// Method that returns the view header height.
        /// </summary>
        /// <param name="view">The scheduler view.</param>
        /// <param name="height">The header height.</param>
        internal static float GetViewHeaderHeight(SchedulerView view, double height)
        {
            if (height != -1)
            {
                return (float)height;
            }
            else if (view == SchedulerView.Month)
            {
                return 32;
            }
            else if (SchedulerViewHelper.IsVerticalTimeSlotView(view))
            {
                return 60;
            }

            return 40;
        }

        /// <summary>
        /// Method that returns the time line appointment height.
        /// </summary>
        /// <param name="height">The appointment height.</param>
        /// <param name="view">The scheduler view.</param>
        internal static double GetTimelineAppointmentHeight(double height, SchedulerView view)
        {
            if (height != -1)
            {
                return height;
            }
            else if (view == SchedulerView.TimelineMonth)
            {
                return 40;
            }

            return 50;
        }

        /// <summary>
        /// Method that returns the today circle radius.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <param name="size">The todaye circle radius.</param>
        /// <param name="textSize">The text size.</param>
        /// <param name="fontattributes">The font attributes.</param>
        /// <param name="fontFamily">The font family.</param>
        internal static float GetTodayCircleRadius(string date, double size, float textSize, FontAttributes fontattributes, string fontFamily)
        {
            Size measure = StringExtensions.Measure(date, textSize, fontattributes, fontFamily);
            var fontSizePad = textSize * 0.6;
            size = size + fontSizePad;
            double strRad = measure.Width > measure.Height ? measure.Width / 2 : measure.Height / 2;
            strRad = strRad + 5;
            strRad = (size - 1) > strRad ? strRad : (size - 1);
            return (float)strRad;
        }

        /// <summary>
        /// Method that returns the display date.
        /// </summary>
        /// <param name="displayDate">The display date.</param>
        /// <param name="minDate">The min date.</param>
        /// <param name="maxDate">The max date.</param>
        internal static DateTime GetDisplayDate(DateTime displayDate, DateTime minDate, DateTime maxDate)
        {
            if (minDate > maxDate)
            {
                return displayDate;
            }
            else if (displayDate < minDate)
            {
                return minDate;
            }
            else if (displayDate > maxDate)
            {
                return maxDate;
            }

            return displayDate;
        }

        /// <summary>
        /// Method that returns the number of visible weeks.
        /// </summary>
        /// <param name="monthView">The month view instance.</param>
        internal static int GetNumberOfVisibleWeeks(SchedulerMonthView monthView)
        {
            if (monthView.NumberOfVisibleWeeks < 1)
            {
                return 1;
            }
            else if (monthView.NumberOfVisibleWeeks > 6)
            {
                return 6;
            }

            return monthView.NumberOfVisibleWeeks;
        }

        /// <summary>
        /// Method that returns whether the date within min max date range.
        /// </summary>
        /// <param name="minimumDate">The min date.</param>
        /// <param name="maximumDate">The max date.</param>
        /// <param name="forDate">The date.</param>
        /// <param name="exceptMaxDate">Indicates whether to except max date.</param>
        internal static bool IsInMinMaxDateRange(DateTime minimumDate, DateTime maximumDate, DateTime forDate, bool exceptMaxDate = false)
        {
            if (exceptMaxDate)
            {
                return forDate < minimumDate.Date || forDate >= maximumDate;
            }
            else
            {
                return minimumDate > forDate || maximumDate < forDate;
            }
        }

        /// <summary>
        /// Method that returns the horizontal line count.
        /// </summary>
        /// <param name="timeSlotView">The TimeSlotView of the scheduler.</param>
        /// <param name="view">The scheduler view.</param>
        internal static int GetHorizontalLinesCount(SchedulerTimeSlotView timeSlotView, SchedulerView view)
        {
            if (view == SchedulerView.TimelineMonth)
            {
                return 1;
            }
            else
            {
                double visibleHour = GetVisibleDuration(timeSlotView) * 60;
                double timeInterval = GetTimeInterval(timeSlotView);
                return (int)(visibleHour / timeInterval);
            }
        }

        /// <summary>
        /// Method that returns the visible duration.
        /// </summary>
        /// <param name="timeSlotView">The TimeSlotView of the scheduler.</param>
        internal static double GetVisibleDuration(SchedulerTimeSlotView timeSlotView)
        {
            var visibleDuration = 24.0;
            if (timeSlotView != null && timeSlotView.StartHour >= 0 && timeSlotView.EndHour <= 24.0 && timeSlotView.StartHour <= timeSlotView.EndHour)
            {
                visibleDuration = timeSlotView.EndHour - timeSlotView.StartHour;
            }

            return visibleDuration;
        }

        /// <summary>
        /// Method that returns the time interval.
        /// </summary>
        /// <param name="timeSlotView">The TimeSlotView of the scheduler.</param>
        internal static double GetTimeInterval(SchedulerTimeSlotView timeSlotView)
        {
            double allowedMinutes = GetVisibleDuration(timeSlotView) * 60;

            double timeInterval = timeSlotView.TimeInterval.TotalMinutes;

            if (timeInterval >= 0 && timeInterval <= allowedMinutes && allowedMinutes % timeInterval == 0)
            {
                return timeInterval;
            }
            else if (timeInterval >= 0 && timeInterval <= allowedMinutes)
            {
                do
                {
                    timeInterval++;
                }
                while (allowedMinutes % timeInterval != 0);

                return timeInterval;
            }

            return 60;
        }

        /// <summary>
        /// Method that returns the view header day text.
        /// </summary>
        /// <param name="view">The scheduler view.</param>
        /// <param name="format">The day format.</param>
        /// <param name="day">The day.</param>
        /// <param name="calendarType">The calendar type.</param>
        /// <param name="visibleDates">The visible dates count.</param>
        internal static string GetViewHeaderDayText(SchedulerView view, string format, string day, CalendarType calendarType, int visibleDates = 0)
        {
            if (view == SchedulerView.Month || (visibleDates == 1) || view == SchedulerView.Week || view == SchedulerView.WorkWeek || (visibleDates > 1))
            {
                if (!SchedulerViewHelper.IsDefaultCalendar(calendarType))
                {
                    return day;
                }
                else if (format == "default")
                {
                    return day.Substring(0, 1);
                }
                else
                {
                    return day;
                }
            }
            else
            {
                return day.ToUpper();
            }
        }

        internal static bool IsRTL(View? view, CalendarType calendarType)
        {
            if (SchedulerViewHelper.IsDefaultCalendar(calendarType))
            {
                if (view == null)
                {
                    return false;
                }
                else
                {
                    var isEffectiveRTL = ((IVisualElementController)view).EffectiveFlowDirection & EffectiveFlowDirection.RightToLeft;
                    return isEffectiveRTL == EffectiveFlowDirection.RightToLeft;
                }
            }
            else
            {
                switch (calendarType)
                {
                    case CalendarType.Hebrew:
                    case CalendarType.Hijri:
                    case CalendarType.UmAlQura:
                    case CalendarType.Persian:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Method that returns the month week number width.
        /// </summary>
        /// <param name="isShowWeekNumber">The show week number count.</param>
        internal static float GetMonthWeekNumberWidth(bool isShowWeekNumber)
        {
            return isShowWeekNumber ? 30 : 0;
        }

        /// <summary>
        /// Method that returns the date time vertical position.
        /// </summary>
        /// <param name="height">The height.</param>
        /// <param name="dateTime">The datetime.</param>
        /// <param name="hoursInterval">The hours interval.</param>
        /// <param name="startHour">The start hour.</param>
        internal static float GetDateTimeVerticalPosition(float height, DateTime dateTime, double hoursInterval, double startHour)
        {
            double val = ((dateTime.TimeOfDay - TimeSpan.FromHours(startHour)).TotalMinutes / hoursInterval);
            return (float)(val * height);
        }

        /// <summary>
        /// Method that returns the date time horizontal position.
        /// </summary>
        /// <param name="viewInfo">The view info.</param>
        /// <param name="dateTime">The datetime.</param>
        /// <param name="index">The index.</param>
        /// <param name="totalDatesCount">The total dates count.</param>
        /// <param name="width">The width.</param>
        internal static double GetDateTimeHorizontalPosition(ISchedulerViewInfo viewInfo, DateTime dateTime, int index, int totalDatesCount, double width)
        {
            double xPosition;
            var resourcePosition = IsVerticalTimeSlotView(viewInfo.View) && IsHorizontalResourceViewDesktop(viewInfo);
            var viewPortWidth = resourcePosition ? SchedulerViewHelper.HorizontalResourceViewDesktopViewPortWidth(viewInfo, width) : 0;
            double timeIntervalSize = !resourcePosition ? SchedulerViewHelper.GetTimeIntervalSize(viewInfo.TimelineView.TimeIntervalWidth, viewInfo.View) : viewPortWidth / (totalDatesCount * viewInfo.SchedulerResources?.Count ?? 1);

            if (viewInfo.View == SchedulerView.TimelineMonth)
            {
                xPosition = index * timeIntervalSize;
            }
            else if (resourcePosition)
            {
                xPosition = index * timeIntervalSize;
            }
            else
            {
                double minutes = (dateTime.TimeOfDay - TimeSpan.FromHours(viewInfo.TimelineView.StartHour)).TotalMinutes + (index * (viewInfo.TimelineView.EndHour - viewInfo.TimelineView.StartHour) * 60);
                double val = minutes / SchedulerViewHelper.GetTimeInterval(viewInfo.TimelineView);
                xPosition = (val * timeIntervalSize);
            }

            if (viewInfo.IsRTLLayout)
            {
                if (!resourcePosition)
                {
                    var count = SchedulerViewHelper.GetHorizontalLinesCount(viewInfo.TimelineView, viewInfo.View);
                    viewPortWidth = (count * timeIntervalSize * totalDatesCount);
                }

                if (!resourcePosition && (width + xPosition) >= viewPortWidth)
                {
                    xPosition = Math.Max(0, viewPortWidth - width);
                }
                else
                {
                    xPosition = viewPortWidth - xPosition - width;
                }
            }

            return xPosition;
        }

        /// <summary>
        /// Method that returns the horizontal resource date index.
        /// </summary>
        /// <param name="viewInfo">The view info.</param>
        /// <param name="i">The resource count.</param>
        /// <param name="totalResources">The total resources.</param>
        /// <param name="totalDates">The total dates.</param>
        /// <param name="j">The total dates count.</param>
        internal static int GetHorizontalResourceDateIndex(ISchedulerViewInfo viewInfo, int i, int totalResources, int totalDates, int j)
        {
            int index;
            if (IsResourceType(viewInfo))
            {
                index = j * totalResources + i;
            }
            else
            {
                index = i * totalDates + j;
            }

            return index;
        }

        /// <summary>
        /// Method that returns the year indicator date time horizontal position.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="dateTime">The date time.</param>
        /// <param name="index">The index.</param>
        /// <param name="daysView">The day view.</param>
        /// <param name="isTimelineMonth">Indicates whether the scheduler view is timeline month.</param>
        /// <param name="isRightToLeft">Indicates whether the flow direction is right to left.</param>
        internal static float FindDateTimeHorizontalPosition(float width, DateTime dateTime, int index, SchedulerTimeSlotView daysView, bool isTimelineMonth = false, bool isRightToLeft = false)
        {
            if (isTimelineMonth)
            {
                if (isRightToLeft && dateTime.TimeOfDay.TotalMilliseconds > 0)
                {
                    index = index + 1;
                }

                return index * width;
            }

            double minutes = (dateTime.TimeOfDay - TimeSpan.FromHours(daysView.StartHour)).TotalMinutes + (index * (daysView.EndHour - daysView.StartHour) * 60);
            double val = minutes / SchedulerViewHelper.GetTimeInterval(daysView);

            return (float)(val * width);
        }

        /// <summary>
        /// Determines whether the day count is single.
        /// </summary>
        /// <param name="view">The scheduler view.</param>
        /// <param name="numberOfDays">The number of visible days in scheduler.</param>
        internal static bool IsSingleNumberOfDay(SchedulerView view, int numberOfDays)
        {
            return (numberOfDays == 1 && view != SchedulerView.Month && view != SchedulerView.TimelineMonth) ||
                   (view == SchedulerView.Day && numberOfDays <= 1);
        }

        /// <summary>
        /// Method that returns the time ruler based view header width.
        /// </summary>
        /// <param name="timeRulerWidth">The time ruler width.</param>
        /// <param name="numberOfVisibleDays">The number of visible days.</param>
        /// <param name="view">The scheduler view.</param>
        /// <param name="width">The width.</param>
        internal static double GetTimeRulerBasedViewHeaderWidth(double timeRulerWidth, int numberOfVisibleDays, SchedulerView view, double width)
        {
            return IsSingleNumberOfDay(view, numberOfVisibleDays) ? (timeRulerWidth > 50 ? timeRulerWidth : 50) : width;
        }

        /// <summary>
        /// Method that returns the all-day top position.
        /// </summary>
        /// <param name="viewInfo">The view info.</param>
        internal static double GetAllDayTopPosition(ISchedulerViewInfo viewInfo)
        {
            var isHorizontalResource = IsHorizontalResourceViewDesktop(viewInfo);
            bool isSingleDayView = SchedulerViewHelper.IsSingleNumberOfDay(viewInfo.View, viewInfo.DaysView.NumberOfVisibleDays);

            if (isSingleDayView)
            {
                return 0;
            }
            else
            {
                return SchedulerViewHelper.GetViewHeaderHeight(viewInfo.View, viewInfo.DaysView.ViewHeaderSettings.Height);
            }
        }

        /// <summary>
        /// Method that converts brush to color.
        /// </summary>
        /// <param name="brush">The brush.</param>
        internal static Color BrushToColorConverter(Brush brush)
        {
            Paint paint = brush;
            return paint.ToColor() ?? Colors.Transparent;
        }

        /// <summary>
        /// Method that checks whether the time indicator is visible or not.
        /// </summary>
        /// <param name="timeSlotView">The TimeSlotView of the scheduler.</param>
        /// <param name="view">The scheduler view.</param>
        /// <param name="timeZone">The time zone info.</param>
        internal static bool CanShowCurrentTimeIndicator(SchedulerTimeSlotView timeSlotView, SchedulerView view, TimeZoneInfo timeZone)
        {
            if (timeSlotView == null || !timeSlotView.ShowCurrentTimeIndicator || view == SchedulerView.Month || view == SchedulerView.TimelineMonth)
            {
                return false;
            }

            var currentDate = SchedulerDateTimeHelper.ConvertDateTimeToSchedulerTimeZone(DateTime.Now, TimeZoneInfo.Local, timeZone);
            var time = currentDate.TimeOfDay.TotalHours;
            if (time >= timeSlotView.StartHour && time <= timeSlotView.EndHour)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Method that returns the time indicator position.
        /// </summary>
        /// <param name="height">The height.</param>
        /// <param name="timeInterval">The time interval.</param>
        /// <param name="startHour">The start hour.</param>
        /// <param name="timeZone">The time zone info.</param>
        internal static float GetTimeIndicatorPosition(float height, double timeInterval, double startHour, TimeZoneInfo timeZone)
        {
            float position;
            var currentDate = SchedulerDateTimeHelper.ConvertDateTimeToSchedulerTimeZone(DateTime.Now, TimeZoneInfo.Local, timeZone);
            float totalHeight = (float)(60 / timeInterval) * height;
            position = (currentDate.Hour + (currentDate.Minute / 60f) + currentDate.Second / 3600f) * totalHeight - (float)startHour * totalHeight;
            return position;
        }

        /// <summary>
        /// Method that returns whether the text needs to be trimmed.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="width">The width.</param>
        /// <param name="textHeight">The text height.</param>
        /// <param name="textStyle">The text style.</param>
        internal static string TrimText(string text, double width, float textHeight, SchedulerTextStyle textStyle)
        {
            if (textHeight < 0 || width  < 0)
                return text;
            var schedulerTextStyle = GetSchedulerTextStyle(textStyle, textHeight);
            Size result = StringExtensions.Measure(text, schedulerTextStyle);

            if (result.Width < width || textHeight > width)
                return text;

            var newText = text;
            while ((int)result.Width + 1 > width)
            {
                newText = newText.Substring(0, newText.Length - 1);
                result = StringExtensions.Measure(newText + "..", schedulerTextStyle);
            }

            return newText + "..";
        }

        /// <summary>
        /// Method that returns the trim text for day view.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="width">The width.</param>
        /// <param name="cellHeight">The cell height.</param>
        /// <param name="textHeight">The text height.</param>
        /// <param name="textStyle">The text style.</param>
        internal static string TrimTextDayView(string text, double width, double cellHeight, float textHeight, SchedulerTextStyle textStyle)
        {
            if (textHeight < 0 || width < 0 || cellHeight < 0)
            {
                return text;
            }
            else if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            var schedulerTextStyle = GetSchedulerTextStyle(textStyle, textHeight);

            if (text.Contains("\r\n") || text.Contains("\n"))
            {
                var words = text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
                List<string> res = new List<string>();
                double totalHeight = 0;

                foreach (var word in words)
                {
                    Size wordResult = StringExtensions.Measure(word, schedulerTextStyle);

                    if (totalHeight + wordResult.Height > cellHeight)
                    {
                        break;
                    }

                    var newText = word;

                    var lines = (int)(cellHeight / wordResult.Height);
                    while (newText.Length > 0 && (int)wordResult.Width + 1 > lines * width)
                    {
                        newText = newText.Substring(0, newText.Length - 1);
                        wordResult = StringExtensions.Measure(newText, schedulerTextStyle);
                    }

                    res.Add(newText);
                    totalHeight += wordResult.Height;
                }

                return string.Join("\n", res);
            }
            else
            {
                Size result = StringExtensions.Measure(text, schedulerTextStyle);

                if (result.Height > cellHeight)
                    return string.Empty;

                var words = text;
                var lines = (int)(cellHeight / result.Height);
                while (words.Length > 0 && (int)result.Width + 1 > lines * width)
                {
                    words = words.Substring(0, words.Length - 1);
                    result = StringExtensions.Measure(words, schedulerTextStyle);
                }

                return words;
            }
        }

        /// <summary>
        /// Method that returns the trim text for week number.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="text">The text.</param>
        /// <param name="header">The Header.</param>
        internal static string TrimWeekNumberText(double width, string text, IHeader header)
        {
            var weekNumberStyle = header.WeekNumberStyle;
            float fontSize = GetWeekNumberFontSize(weekNumberStyle, header.View, header.DaysViewNumberOfVisibleDays);
            Size result = StringExtensions.Measure(text, fontSize, weekNumberStyle.TextStyle.FontAttributes, weekNumberStyle.TextStyle.FontFamily);

            if (result.Width < width)
                return text;
            else if (fontSize > width)
                return string.Empty;

            var textParts = text.Split(" ");
            if (textParts == null || textParts.Count() <= 1)
                return text;

            var year = textParts[textParts.Count() - 1];
            var weekText = SfSchedulerResources.GetLocalizedString("Week");
            if (string.IsNullOrEmpty(weekText))
                return text;

            while (!(result.Width <= width))
            {
                if (weekText.Length == 0)
                {
                    return year;
                }

                weekText = weekText.Substring(0, weekText.Length - 1);
                result = StringExtensions.Measure(weekText + ".." + year, fontSize, weekNumberStyle.TextStyle.FontAttributes, weekNumberStyle.TextStyle.FontFamily);
            }

            return weekText + ".." + year;
        }

        /// <summary>
        /// Method that returns the scheduler text style.
        /// </summary>
        /// <param name="schedulerTextStyle">The text style.</param>
        /// <param name="fontSize">The font size.</param>
        internal static SchedulerTextStyle GetSchedulerTextStyle(SchedulerTextStyle schedulerTextStyle, double fontSize)
        {
            return new SchedulerTextStyle
            {
                TextColor = schedulerTextStyle.TextColor,
                FontSize = fontSize,
                FontAttributes = schedulerTextStyle.FontAttributes,
                FontAutoScalingEnabled = schedulerTextStyle.FontAutoScalingEnabled,
                FontFamily = schedulerTextStyle.FontFamily
            };
        }

        /// <summary>
        /// Method that returns the week number font size.
        /// </summary>
        /// <param name="weekNumberStyle">The week number style.</param>
        /// <param name="view">The scheduler view.</param>
        /// <param name="visibleDates">The visible dates in scheduler.</param>
        internal static float GetWeekNumberFontSize(SchedulerWeekNumberStyle weekNumberStyle, SchedulerView view, int visibleDates)
        {
            if (weekNumberStyle.TextStyle.FontSize != -1)
                return (float)weekNumberStyle.TextStyle.FontSize;

            if (view == SchedulerView.Month)
                return 14;

            if (visibleDates == 1 || view == SchedulerView.Week || view == SchedulerView.WorkWeek || (view == SchedulerView.Day && visibleDates > 1))
                return 14;

            return 12;
        }

        /// <summary>
        /// Method that returns the header week number text.
        /// </summary>
        /// <param name="viewHeader">The view header instance.</param>
        internal static string GetHeaderWeekNumberText(IHeader viewHeader)
        {
            var firstDateOfVisibleWeek = SchedulerDateTimeHelper.GetWeekStartDate(viewHeader.VisibleDates);
            int WeekNumber = SchedulerViewHelper.GetWeekNumber(viewHeader.CalendarType, firstDateOfVisibleWeek, viewHeader.FirstDayOfWeek);
            return SfSchedulerResources.GetLocalizedString("Week") + " " + WeekNumber.ToString();
        }

        /// <summary>
        /// Method that returns the week number based on calendar type.
        /// </summary>
        /// <param name="CalendarType">The calendar type.</param>
        /// <param name="firstDateOfVisibleWeek">The date.</param>
        /// <param name="firstDayOfWeek">The first day of week.</param>
        internal static int GetWeekNumber(CalendarType CalendarType, DateTime firstDateOfVisibleWeek, DayOfWeek firstDayOfWeek)
        {
            if (CalendarType != CalendarType.Gregorian)
            {
                return GetCalendar(CalendarType.ToString()).GetWeekOfYear(firstDateOfVisibleWeek, CalendarWeekRule.FirstDay, firstDayOfWeek);
            }

            System.Globalization.Calendar gregorianCalendar = CultureInfo.CurrentUICulture.DateTimeFormat.Calendar;
            if (gregorianCalendar.ToString() != GetCalendar(CalendarType.ToString()).ToString())
            {
                return gregorianCalendar.GetWeekOfYear(firstDateOfVisibleWeek, CalendarWeekRule.FirstDay, firstDayOfWeek);
            }

            return SchedulerDateTimeHelper.GetWeekNumberOfYear(firstDateOfVisibleWeek);
        }

        /// <summary>
        /// Method that returns the time slot settings.
        /// </summary>
        /// <param name="viewInfo">The scheduler view info.</param>
        internal static SchedulerTimeSlotView GetTimeSlotSettings(ISchedulerViewInfo viewInfo)
        {
            SchedulerTimeSlotView timeSlotView;
            if (IsTimelineView(viewInfo.View))
                timeSlotView = viewInfo.TimelineView;
            else
                timeSlotView = viewInfo.DaysView;

            return timeSlotView;
        }

        /// <summary>
        /// Method that returns the move to date time.
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        /// <param name="schedulerViewInfo">The scheduler ViewInfo.</param>
        internal static DateTime GetMoveToDateTime(DateTime dateTime, ISchedulerViewInfo schedulerViewInfo)
        {
            if (dateTime.Equals(schedulerViewInfo.SelectedDate) || dateTime.Equals(schedulerViewInfo.MinimumDateTime) || dateTime.Equals(schedulerViewInfo.MaximumDateTime))
            {
                return dateTime;
            }

            // If need to mark today or month cell as selected, need to passing the cell's date and current time.
            if (schedulerViewInfo.DisplayDate.Date.Equals(dateTime.Date) && schedulerViewInfo.DisplayDate.TimeOfDay.TotalSeconds != 1)
            {
                return dateTime.Date.Add(schedulerViewInfo.DisplayDate.TimeOfDay);
            }
            else
            {
                if (dateTime.Date.Equals(DateTime.Now.Date) || IsVerticalTimeSlotView(schedulerViewInfo.View))
                {
                    return dateTime;
                }

                return dateTime.Date;
            }
        }

        /// <summary>
        /// Method that returns the view that defined in template.
        /// </summary>
        /// <param name="dataTemplate">The data template.</param>
        /// <param name="bindingContext">The binding context.</param>
        /// <param name="isRightToLeft">Indicates whether the flow direction is right to left.</param>
        /// <returns></returns>
        internal static View CreateTemplateView(DataTemplate dataTemplate, object bindingContext, bool isRightToLeft)
        {
            View view;
            var tempContent = dataTemplate.CreateContent();

            if (tempContent is ViewCell viewCell)
            {
                view = viewCell.View;
            }
            else
            {
                view = (View)tempContent;
            }

            if (view.BindingContext == null)
            {
                view.BindingContext = bindingContext;
            }

            // The template view created without nested scheduler and hierarchy, 
            // flow direction will be default, therefore flow direction applied manually based on scheduler's flow direction.
            view.FlowDirection = isRightToLeft
                                        ? Microsoft.Maui.FlowDirection.RightToLeft
                                        : Microsoft.Maui.FlowDirection.LeftToRight;

            return view;
        }

        /// <summary>
        /// Method that returns the minimum font size.
        /// </summary>
        /// <param name="fontSize">The font size.</param>
        internal static double GetMinimumFontSize(double fontSize)
        {
            if (fontSize < 10)
            {
                fontSize = 10;
            }

            return fontSize;
        }

        /// <summary>
        /// Method that returns the view header day text style.
        /// </summary>
        /// <param name="viewInfo">The scheduler view info.</param>
        /// <param name="date">The date.</param>
        /// <param name="trailingLeading">Indicates whether the date is leading and trailing date.</param>
        internal static SchedulerTextStyle GetViewHeaderDayTextStyle(ISchedulerViewInfo viewInfo, DateTime date, bool trailingLeading)
        {
            var DayTextStyle = new SchedulerTextStyle();
            var viewHeaderSettings = viewInfo.DaysView.ViewHeaderSettings;
            DayTextStyle.FontSize = GetViewHeaderDayTextSize(viewInfo.View, viewHeaderSettings.DayTextStyle.FontSize);
            DayTextStyle.FontAttributes = viewHeaderSettings.DayTextStyle.FontAttributes;
            DayTextStyle.FontAutoScalingEnabled = viewHeaderSettings.DayTextStyle.FontAutoScalingEnabled;

            if (trailingLeading)
            {
                DayTextStyle.TextColor = viewInfo.DisabledDateTextStyle.TextColor;
                DayTextStyle.FontFamily = viewInfo.DisabledDateTextStyle.FontFamily;
                DayTextStyle.FontAutoScalingEnabled = viewInfo.DisabledDateTextStyle.FontAutoScalingEnabled;
            }
            else
            {
                DayTextStyle.TextColor = date.Date == DateTime.Now.Date ? BrushToColorConverter(viewInfo.TodayHighlightBrush) : viewHeaderSettings.DayTextStyle.TextColor;
                DayTextStyle.FontFamily = viewHeaderSettings.DayTextStyle.FontFamily;
                DayTextStyle.FontAutoScalingEnabled = viewHeaderSettings.DayTextStyle.FontAutoScalingEnabled;
            }

            return DayTextStyle;
        }

        /// <summary>
        /// Method that returns the view header date text style.
        /// </summary>
        /// <param name="viewInfo">The scheduler view info.</param>
        /// <param name="date">The date.</param>
        /// <param name="trailingLeading">Indicates whether the date is leading and trailing date.</param>
        internal static SchedulerTextStyle GetViewHeaderDateTextStyle(ISchedulerViewInfo viewInfo, DateTime date, bool trailingLeading)
        {
            var DateTextStyle = new SchedulerTextStyle();
            var viewHeaderSettings = viewInfo.DaysView.ViewHeaderSettings;
            DateTextStyle.FontSize = GetViewHeaderDateTextSize(viewHeaderSettings.DateTextStyle.FontSize);
            DateTextStyle.FontAttributes = viewHeaderSettings.DateTextStyle.FontAttributes;
            DateTextStyle.FontAutoScalingEnabled = viewHeaderSettings.DateTextStyle.FontAutoScalingEnabled;

            if (trailingLeading)
            {
                DateTextStyle.TextColor = viewInfo.DisabledDateTextStyle.TextColor;
                DateTextStyle.FontFamily = viewInfo.DisabledDateTextStyle.FontFamily;
                DateTextStyle.FontAutoScalingEnabled = viewInfo.DisabledDateTextStyle.FontAutoScalingEnabled;
            }
            else if (date == DateTime.Now.Date)
            {
                DateTextStyle.TextColor = viewInfo.TodayTextStyle.TextColor;
                DateTextStyle.FontFamily = viewInfo.TodayTextStyle.FontFamily;
                DateTextStyle.FontAutoScalingEnabled = viewInfo.TodayTextStyle.FontAutoScalingEnabled;
            }
            else
            {
                DateTextStyle.TextColor = viewInfo.DaysView.ViewHeaderSettings.DateTextStyle.TextColor;
                DateTextStyle.FontFamily = viewInfo.DaysView.ViewHeaderSettings.DateTextStyle.FontFamily;
                DateTextStyle.FontAutoScalingEnabled = viewInfo.DaysView.ViewHeaderSettings.DateTextStyle.FontAutoScalingEnabled;
            }

            return DateTextStyle;
        }

        /// <summary>
        /// Method that returns the view header date text size.
        /// </summary>
        /// <param name="size">The view header date text size.</param>
        internal static float GetViewHeaderDateTextSize(double size)
        {
            if (size != -1)
            {
                return (float)size;
            }

            return 16;
        }

        /// <summary>
        /// Method that returns the default font size of day cells in month view.
        /// </summary>
        internal static double GetDefaultMonthDayFontSize()
        {
            if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                return 18;
            }
            else
            {
                return 16;
            }
        }

        internal static Color GetContrastColor(Color background)
        {
            var luminosity = background?.GetLuminosity();
            var lum = luminosity ?? (double?)null;
            double maxLuminousColor = 0.7;
            return lum > maxLuminousColor ? Colors.Black : Colors.White;
        }

        internal static bool IsDateWithinVisibleDates(DateTime date, DateTime start, DateTime end)
        {
            return date == start || (start < date && date < end);
        }

        internal static DateTime GetMonthViewHeaderDates(ISchedulerViewInfo viewInfo, List<DateTime> weekDays, int monthStartDay, int numberOfWeeks)
        {
            DateTime weekDate = weekDays[0].Month != monthStartDay && numberOfWeeks == 6 ? weekDays[0].Date.AddDays(7) : weekDays[0];

            return weekDate;
        }

        internal static object? GetFirstItem(System.Collections.IEnumerable enumerable)
        {
            System.Collections.IEnumerator? enumerator = enumerable.GetEnumerator();
            if (enumerator == null || enumerator.MoveNext() == false)
            {
                return null;
            }

            return enumerator.Current;
        }
        internal static double GetViewPortWidth(double contentWidth)
        {
            return contentWidth * 3;
        }

        internal static double GetTimelineHeaderLayoutHeight(ISchedulerViewInfo viewInfo)
        {
            double headerLayoutHeight = GetViewHeaderHeight(viewInfo.View, viewInfo.TimelineView.ViewHeaderSettings.Height);
            double timeRulerHeight = 0;
            if (viewInfo.View != SchedulerView.TimelineMonth)
            {
                timeRulerHeight = viewInfo.TimelineView.TimeRulerHeight;
            }

            return headerLayoutHeight + timeRulerHeight;
        }

        internal static string GetDefaultDayFormat(SchedulerViewHeaderSettings viewHeaderSettings)
        {
            return viewHeaderSettings.DayFormat == "default" ? "ddd" : viewHeaderSettings.DayFormat;
        }

        /// <summary>
        /// Method that sets parent for element.
        /// </summary>
        /// <param name="previousView">The previous content.</param>
        /// <param name="currentView">The current content.</param>
        /// <param name="scheduler">The scheduler instance.</param>
        internal static void SetParent(Element? previousView, Element? currentView, SfScheduler scheduler)
        {
            if (previousView != null)
            {
                previousView.Parent = null;
            }

            if (currentView != null)
            {
                currentView.Parent = scheduler;
            }
        }

        internal static double GetHeaderArrowBeforePadding()
        {
            //padding before the header arrow.
            return 10;
        }

        internal static double GetHeaderTextAndDropArrowPadding()
        {
            //padding between the header text and down arrow.
            return 24;
        }

        internal static Color GetWeekNumberBackground(SchedulerView view, SchedulerWeekNumberStyle weekNumberStyle)
        {
            if (weekNumberStyle.Background != null)
            {
                return BrushToColorConverter(weekNumberStyle.Background);
            }

            if (view == SchedulerView.Month)
            {
                return Color.FromArgb("#F7F2Fb");
            }
            else
            {
                return Color.FromArgb("#E7E0EC");
            }
        }

        internal static bool EnableLiquidGlassEffect(IHeader header)
        {
#if IOS || MACCATALYST
            if (header?.ScheduledPlatformSpecific != null)
            {
                return header.ScheduledPlatformSpecific.EnableLiquidGlassEffect;
            }
#endif

            return false;
        }
    }
}
