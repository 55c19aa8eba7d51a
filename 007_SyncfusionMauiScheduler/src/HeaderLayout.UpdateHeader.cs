/*
 * Builds the header's text and width figures and restyles or tears down the header children.
 * GetTextFormat chooses a date format from the view, the user's TextFormat, the device idiom and
 * platform, and the header options; GetHeaderText applies it to the visible range.
 * UpdateMaximumHeaderTextWidth measures the text for all twelve months of the visible year, so the
 * layout can reserve the widest one. GetHeaderLayoutWidth adds the arrows, the text and the week
 * number into one figure.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Graphics.Internals;
using System.Collections.ObjectModel;
using System.Globalization;

#pragma warning disable SA1649 // File name should match first type name
namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Common Layout for all view, it contains header and navigation arrows.
    /// </summary>
    internal partial class HeaderLayout
    {
        #region Internal methods

        /// <summary>
        /// Update header text style.
        /// </summary>
        internal void UpdateHeaderTextStyle()
        {
            if (headerTextLabel != null)
            {
                // The label is restyled even while the popup replaces it, so it is already up to
                // date if it is swapped back in.
                headerTextLabel.TextColor = headerInfo.HeaderView.TextStyle.TextColor;
                headerTextLabel.FontSize = headerInfo.HeaderView.TextStyle.FontSize;
                headerTextLabel.FontAttributes = headerInfo.HeaderView.TextStyle.FontAttributes;
                headerTextLabel.FontFamily = headerInfo.HeaderView.TextStyle.FontFamily;
                headerTextLabel.FontAutoScalingEnabled = headerInfo.HeaderView.TextStyle.FontAutoScalingEnabled;
            }

            if (headerPopUpView != null)
            {
                headerPopUpView.UpdateStyle();
            }

            if (navigationArrows != null)
            {
                navigationArrows.UpdateStyle();
                // Refreshing the button state after the style lets it re-apply its enabled or
                // disabled look.
                navigationArrows?.UpdateNavigationButtonState();
            }

            if (headerAllowedResponsiveView != null)
            {
                headerAllowedResponsiveView.UpdateStyle();
            }
        }

        /// <summary>
        /// Remove handler of header layout controls.
        /// </summary>
        internal void RemoveHandler()
        {
            if (navigationArrows != null)
            {
                // The arrows are detached from the layout, cleared, and disconnected only if a
                // platform view was created. Nulling the field makes later null checks skip them.
                this.Remove(navigationArrows);
                navigationArrows.ClearHeaderArrows();
                if (navigationArrows.Handler != null && navigationArrows.Handler.PlatformView != null)
                {
                    navigationArrows.Handler.DisconnectHandler();
                }

                navigationArrows = null;
            }

            // The today button lives inside the allowed-views row, so that row removes it itself.
            headerAllowedResponsiveView?.RemoveTodayIconButton();
        }

        /// <summary>
        /// Gets the width occupied by the navigation arrows, header text and week number.
        /// </summary>
        /// <returns>The header layout width.</returns>
        internal double GetHeaderLayoutWidth()
        {
            if (headerAllowedResponsiveView == null || headerTextLabel == null)
            {
                // Returns 0 unless the label and the responsive view exist.
                return 0;
            }

            // DesiredSize holds a value only after a measure pass, so the result reflects the last
            // measure.
            double weekNumberWidth = weekNumberView == null ? 0 : weekNumberView.DesiredSize.Width;
            // 70 is the two 35-unit arrow buttons used by the layout, plus the same platform
            // before-padding.
            double arrowsWidth = ShowNavigationArrows ? 70 + SchedulerViewHelper.GetHeaderArrowBeforePadding() : 0;
            // When the date picker is shown, the popup reports the width of its own label instead
            // of the plain label.
            double headerTextWidth = CanShowDatePickerButton() && headerPopUpView != null ? headerPopUpView.HeaderLabelViewWidth() : headerTextLabel.DesiredSize.Width;
            return arrowsWidth + headerTextWidth + weekNumberWidth;
        }

        /// <summary>
        /// Update the maximum header text width by measuring the header text of every month.
        /// </summary>
        internal void UpdateMaximumHeaderTextWidth()
        {
            DateTime visibleDate = headerInfo.VisibleDates[0];
            if (headerInfo.View == SchedulerView.Month)
            {
                // A month view takes the year of its middle date, because the first date can fall
                // in the previous year.
                visibleDate = headerInfo.VisibleDates[headerInfo.VisibleDates.Count / 2];
            }

            // Day 15 exists in every month, so the AddMonths step below never clamps the day.
            DateTime monthDate = new DateTime(visibleDate.Year, 1, 15);
            var textWidths = new ObservableCollection<double>();
            for (int i = 1; i <= 12; i++)
            {
                // Passing the same date as start and end makes month views take the single-month
                // format, so each entry is one month's text.
                string text = GetTextFormat(monthDate, monthDate);
                monthDate = monthDate.AddMonths(1);
                Size textSize = StringExtensions.Measure(text, (float)headerInfo.HeaderView.TextStyle.FontSize,
                                  headerInfo.HeaderView.TextStyle.FontAttributes,
                                  headerInfo.HeaderView.TextStyle.FontFamily);
                textWidths.Add(textSize.Width);
            }

            if (CanShowDatePickerButton())
            {
                // With the date picker, the drop arrow's padding is added so that the reserved
                // width covers the arrow too.
                maximumHeaderTextWidth = textWidths.Max() + SchedulerViewHelper.GetHeaderTextAndDropArrowPadding();
            }
            else
            {
                maximumHeaderTextWidth = textWidths.Max();
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Gets the header text for the visible dates.
        /// </summary>
        /// <returns>The header text.</returns>
        private string GetHeaderText()
        {
            DateTime startDate = headerInfo.VisibleDates[0];
            if (headerInfo.View == SchedulerView.Month && headerInfo.NumberOfVisibleWeeks == 6)
            {
                // A six-week month starts at the middle date because the first dates can belong to
                // the previous month. For example, with 42 dates index 21 is used.
                startDate = headerInfo.VisibleDates[headerInfo.VisibleDates.Count / 2];
            }

            return GetTextFormat(startDate, headerInfo.VisibleDates[headerInfo.VisibleDates.Count - 1]);
        }

        /// <summary>
        /// Gets the date displayed in the header.
        /// </summary>
        /// <returns>The header display date.</returns>
        private DateTime GetHeaderDisplayDateTime()
        {
            DateTime displayDate = headerInfo.VisibleDates[0];
            if (headerInfo.View == SchedulerView.Month && headerInfo.NumberOfVisibleWeeks == 6)
            {
                displayDate = headerInfo.VisibleDates[headerInfo.VisibleDates.Count / 2];
            }

            return displayDate;
        }

        /// <summary>
        /// Gets the formatted header text for the given date range.
        /// </summary>
        /// <param name="startDate">The start date.</param>
        /// <param name="endDate">The end date.</param>
        /// <returns>The formatted header text.</returns>
        private string GetTextFormat(DateTime startDate, DateTime endDate)
        {
            SchedulerView view = headerInfo.View;
            // A null or empty TextFormat selects the built-in formats below; any other value is
            // used for every part of the text.
            string? textFormat = headerInfo.HeaderView.TextFormat;
            bool isDefaultFormat = string.IsNullOrEmpty(textFormat);
            CultureInfo cultureInfo = SchedulerViewHelper.GetCurrentUICultureInfo(headerInfo.CalendarType);
            int numberOfVisibleWeeks = headerInfo.NumberOfVisibleWeeks;

            if (view == SchedulerView.Month)
            {
                string? monthFormat = isDefaultFormat ? "MMMM yyyy" : textFormat;
                // A six-week month, or a range within one month, shows a single month and year.
                if (numberOfVisibleWeeks == 6 || startDate.Month == endDate.Month)
                {
                    return startDate.ToString(monthFormat, cultureInfo);
                }

                string? startFormat = isDefaultFormat ? "MMM" : textFormat;
                string? endFormat = isDefaultFormat ? "MMM yyyy" : textFormat;
                // A range that crosses months shows the short start month, a dash, then the short
                // end month with its year.
                return startDate.ToString(startFormat, cultureInfo) + " - " + endDate.ToString(endFormat, cultureInfo);
            }
            else if (!SchedulerViewHelper.IsTimelineView(view))
            {
                string? dayFormat = isDefaultFormat ? "MMMM yyyy" : textFormat;
                return startDate.ToString(dayFormat, cultureInfo);
            }

            // A one-day timeline day view, any timeline month, and a timeline week or work week
            // showing one day all use a single date text.
            bool isSingleDateText = (view == SchedulerView.TimelineDay && headerInfo.TimelineViewNumberOfVisibleDays <= 1)
                || view == SchedulerView.TimelineMonth
                || ((view == SchedulerView.TimelineWeek || view == SchedulerView.TimelineWorkWeek) && headerInfo.TimelineViewNumberOfVisibleDays == 1);

            if (isSingleDateText)
            {
                string? singleFormat = isDefaultFormat ? "MMMM yyyy" : textFormat;
                return startDate.ToString(singleFormat, cultureInfo);
            }

            string defaultStartFormat;
            // Desktop and tablet always keep the day and month in the range start.
            if (DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                defaultStartFormat = "d MMM";
            }
            else if ((headerInfo.ShowWeekNumber && ShowNavigationArrows && headerInfo.ShowTodayButton) || !SchedulerViewHelper.IsDefaultCalendar(headerInfo.CalendarType))
            {
                defaultStartFormat = "%d";
            }
            else
            {
                defaultStartFormat = "d MMM";
            }

            string? rangeStartFormat = isDefaultFormat ? defaultStartFormat : textFormat;
            if (DeviceInfo.Platform == DevicePlatform.iOS || DeviceInfo.Platform == DevicePlatform.Android)
            {
                // On iOS and Android, with all three options and a custom format, only the start
                // date is shown.
                if (headerInfo.ShowWeekNumber && ShowNavigationArrows && headerInfo.ShowTodayButton && !isDefaultFormat)
                {
                    return startDate.ToString(rangeStartFormat, cultureInfo);
                }
            }

            string? rangeEndFormat = isDefaultFormat ? "d MMM yyyy" : textFormat;
            // For example, the default desktop format shows day and short month, a dash, then day,
            // short month and year.
            return startDate.ToString(rangeStartFormat, cultureInfo) + " - " + endDate.ToString(rangeEndFormat, cultureInfo);
        }
        #endregion
    }
}
