/*
 * Lays out a month as a Grid that is rebuilt from scratch on every change. BuildCells clears the
 * grid, adds a header row of day names and one star-sized row per week, then places one Border
 * cell per visible date. CreateCell picks each cell's styles from where its date falls and fills
 * it from the cell template or from a date label plus appointment views. It also wires a tap that
 * passes the date and its appointments to the scheduler. The constructor, UpdateAppointments,
 * InvalidateDrawView and the indicator-count callback all end in the same full rebuild, so dates,
 * appointments and settings are read afresh each time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The month view: a header row with the day names, then one cell a day for the visible
    /// weeks. Each cell shows its date in the cell style for the current, previous or next month
    /// (today, disabled and selected dates in their own styles) and the day's appointments as
    /// their subjects or as dots, as the month view's AppointmentDisplayMode says. A tap on a cell
    /// raises the scheduler's Tapped event and TappedCommand with the cell's date.
    /// </summary>
    internal class MonthViewLayout : Grid, INotifyMonthLayout
    {
        /// <summary>
        /// Width and height of each appointment dot in Indicator mode.
        /// </summary>
        private const double IndicatorSize = 6;
        private readonly ISchedulerViewInfo schedulerViewInfo;
        /// <summary>
        /// Held by reference, so BuildCells always reads the caller's list as it stands at rebuild
        /// time.
        /// </summary>
        private readonly List<DateTime> visibleDates;
        /// <summary>
        /// Starts empty, so the cells built by the constructor show no appointments until
        /// UpdateAppointments supplies them.
        /// </summary>
        private List<SchedulerAppointment> appointments = new List<SchedulerAppointment>();

        internal MonthViewLayout(ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates)
        {
            this.schedulerViewInfo = schedulerViewInfo;
            this.visibleDates = visibleDates;
            RowSpacing = 0;
            ColumnSpacing = 0;
            // The grid is filled at once, so the layout never exists without cells for its dates.
            BuildCells();
        }

        /// <summary>
        /// Shows the appointments of the visible dates.
        /// </summary>
        internal void UpdateAppointments(List<SchedulerAppointment> visibleAppointments)
        {
            // The list replaces the previous one rather than being merged into it.
            appointments = visibleAppointments;
            BuildCells();
        }

        /// <summary>
        /// Builds the cells again with the current settings and selection.
        /// </summary>
        public void InvalidateDrawView(object? item)
        {
            // The item is ignored; any change leads to the same full rebuild.
            BuildCells();
        }

        /// <inheritdoc/>
        void INotifyMonthLayout.OnAppointmentIndicatorCountChanged()
        {
            BuildCells();
        }

        /// <summary>
        /// Gets the appointments that fall on the date, in start order; one that ends at midnight
        /// does not fall on the next day.
        /// </summary>
        internal static List<SchedulerAppointment> GetDayAppointments(IEnumerable<SchedulerAppointment> appointments, DateTime date)
        {
            return appointments.Where(appointment =>
            {
                // An end exactly at midnight is moved back one tick, so an appointment from 22:00
                // to the next midnight counts only for its start day. A zero-length appointment at
                // midnight keeps its end, because the end must be later than the start for the
                // move to happen.
                var end = appointment.ActualEndTime.TimeOfDay == TimeSpan.Zero && appointment.ActualEndTime > appointment.ActualStartTime ? appointment.ActualEndTime.AddTicks(-1) : appointment.ActualEndTime;
                // Compares dates only and includes both ends, so a three-day appointment is
                // returned for each of its three dates.
                return appointment.ActualStartTime.Date <= date.Date && date.Date <= end.Date;
            }).OrderBy(appointment => appointment.ActualStartTime).ToList();
        }

        private void BuildCells()
        {
            // Everything is cleared first; otherwise each rebuild would stack new rows, columns
            // and cells on top of the old ones.
            Children.Clear();
            RowDefinitions.Clear();
            ColumnDefinitions.Clear();
            // With no dates the grid is left empty, which also keeps the middle-date lookup below
            // from indexing an empty list.
            if (visibleDates.Count == 0)
            {
                return;
            }

            var monthView = schedulerViewInfo.MonthView;
            var headerSettings = monthView.ViewHeaderSettings;
            // Rounds up to whole weeks: 42 dates give 6 rows, 35 give 5, and 10 give 2.
            var weeks = (visibleDates.Count + 6) / 7;
            // Row 0 holds the day-name header at the helper's height for the month view; the week
            // rows share the remaining height equally.
            RowDefinitions.Add(new RowDefinition(new GridLength(SchedulerViewHelper.GetViewHeaderHeight(SchedulerView.Month, headerSettings.Height))));
            for (var week = 0; week < weeks; week++)
            {
                RowDefinitions.Add(new RowDefinition(GridLength.Star));
            }

            for (var day = 0; day < 7; day++)
            {
                ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
            }

            var culture = SchedulerViewHelper.GetCurrentUICultureInfo(schedulerViewInfo.CalendarType);
            // The header names come from the first seven dates, so with fewer than seven dates
            // some columns have no header label.
            for (var day = 0; day < 7 && day < visibleDates.Count; day++)
            {
                var dayLabel = CreateLabel(visibleDates[day].ToString(headerSettings.DayFormat, culture), headerSettings.DayTextStyle);
                dayLabel.HorizontalTextAlignment = TextAlignment.Center;
                dayLabel.VerticalTextAlignment = TextAlignment.Center;
                dayLabel.Background = headerSettings.Background;
                this.Add(dayLabel, GetColumn(day), 0);
            }

            // In a six-week month view the middle date is always in the month shown.
            var currentMonth = visibleDates[visibleDates.Count / 2];
            // Leading and trailing dates are only recognised when six weeks are shown; in any
            // other week count every date is styled as part of the current month.
            var isWholeMonth = SchedulerViewHelper.GetNumberOfVisibleWeeks(monthView) == 6;
            for (var index = 0; index < visibleDates.Count; index++)
            {
                var date = visibleDates[index];
                // Compares first-of-month dates. With March shown, a late-February date is leading
                // and an early-April date is trailing.
                var isLeading = isWholeMonth && new DateTime(date.Year, date.Month, 1) < new DateTime(currentMonth.Year, currentMonth.Month, 1);
                var isTrailing = isWholeMonth && new DateTime(date.Year, date.Month, 1) > new DateTime(currentMonth.Year, currentMonth.Month, 1);
                // A skipped date leaves its slot empty, because the index still advances and later
                // cells keep their positions.
                if ((isLeading || isTrailing) && !monthView.ShowLeadingAndTrailingDates)
                {
                    continue;
                }

                // Fills the grid row by row. For example, index 9 goes to column 2 (mirrored in
                // right-to-left layouts) of row 2, just below the header and the first week.
                this.Add(CreateCell(date, isLeading, isTrailing), GetColumn(index % 7), 1 + (index / 7));
            }
        }

        private View CreateCell(DateTime date, bool isLeading, bool isTrailing)
        {
            var monthView = schedulerViewInfo.MonthView;
            var cellStyle = monthView.CellStyle;
            // Computed once and shared by the template context, the appointment views and the tap
            // handler, so all three see the same list.
            var dayAppointments = GetDayAppointments(appointments, date);
            // Limits are compared by date only, so a minimum with a time of day still leaves that
            // whole date enabled.
            var isDisabled = date.Date < schedulerViewInfo.MinimumDateTime.Date || date.Date > schedulerViewInfo.MaximumDateTime.Date;
            var isToday = date.Date == DateTime.Today;
            // A null SelectedDate never equals a date, so no cell is marked as selected.
            var isSelected = schedulerViewInfo.SelectedDate?.Date == date.Date;

            View content;
            // A template replaces only the inner content; the border, background, selection stroke
            // and tap below still apply.
            if (monthView.CellTemplate != null)
            {
                content = (View)monthView.CellTemplate.CreateContent();
                content.BindingContext = new SchedulerMonthCellDetails()
                {
                    DateTime = date,
                    IsLeadingOrTrailingDate = isLeading || isTrailing,
                    Appointments = new ReadOnlyCollection<SchedulerAppointment>(dayAppointments),
                };
            }
            else
            {
                // Precedence is disabled, then today, then leading, then trailing, then the plain
                // cell style; a disabled today uses the disabled style.
                var textStyle = isDisabled ? schedulerViewInfo.DisabledDateTextStyle : isToday ? schedulerViewInfo.TodayTextStyle : isLeading ? cellStyle.LeadingMonthTextStyle : isTrailing ? cellStyle.TrailingMonthTextStyle : cellStyle.TextStyle;
                var dateLabel = CreateLabel(date.Day.ToString(SchedulerViewHelper.GetCurrentUICultureInfo(schedulerViewInfo.CalendarType)), textStyle);
                dateLabel.HorizontalTextAlignment = TextAlignment.Center;
                // The highlight only appears when today is within the enabled range.
                if (isToday && !isDisabled)
                {
                    // Today's date stands on the today highlight.
                    dateLabel.Background = schedulerViewInfo.TodayHighlightBrush;
                    dateLabel.HorizontalOptions = LayoutOptions.Center;
                    dateLabel.Padding = new Thickness(6, 2);
                }

                // The appointment views are stacked under the date label.
                var stack = new VerticalStackLayout() { Spacing = 1 };
                stack.Add(dateLabel);
                AddAppointmentViews(stack, dayAppointments, monthView.AppointmentDisplayMode);
                content = stack;
            }

            // The selected cell gets a 2-unit stroke in the today-highlight brush; every other
            // cell gets a 0.5-unit stroke in the cell border brush.
            var cell = new Border()
            {
                Content = content,
                Stroke = isSelected ? schedulerViewInfo.TodayHighlightBrush : schedulerViewInfo.CellBorderBrush,
                StrokeThickness = isSelected ? 2 : 0.5,
                Background = isDisabled ? ((SfScheduler)schedulerViewInfo).DisabledDateBackground : isLeading ? cellStyle.LeadingMonthBackground : isTrailing ? cellStyle.TrailingMonthBackground : cellStyle.Background,
                Padding = new Thickness(1),
            };
            // Formatted with the invariant culture, so the id is the same whatever the user's
            // culture or calendar.
            cell.AutomationId = "SchedulerCell_" + date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

            // Disabled dates take no taps.
            if (!isDisabled)
            {
                var tap = new TapGestureRecognizer();
                // The handler captures this build's date and appointment list; a rebuild creates
                // new cells with fresh handlers.
                tap.Tapped += (sender, e) => OnCellTapped(date, dayAppointments);
                cell.GestureRecognizers.Add(tap);
            }

            return cell;
        }

        private void AddAppointmentViews(Layout stack, List<SchedulerAppointment> dayAppointments, SchedulerMonthAppointmentDisplayMode displayMode)
        {
            // Nothing is added when the day has no appointments or the display mode is None.
            if (dayAppointments.Count == 0 || displayMode == SchedulerMonthAppointmentDisplayMode.None)
            {
                return;
            }

            if (displayMode == SchedulerMonthAppointmentDisplayMode.Indicator)
            {
                // One dot per appointment, filled with the appointment's background; this code
                // puts no cap on the number of dots.
                var indicators = new HorizontalStackLayout() { Spacing = 2, HorizontalOptions = LayoutOptions.Center };
                foreach (var appointment in dayAppointments)
                {
                    indicators.Add(new Ellipse() { Fill = appointment.Background, WidthRequest = IndicatorSize, HeightRequest = IndicatorSize });
                }

                stack.Add(indicators);
                return;
            }

            // Text mode adds one single-line label per appointment, truncated at the end and
            // coloured with the appointment's background.
            var appointmentTextStyle = ((SfScheduler)schedulerViewInfo).AppointmentTextStyle;
            foreach (var appointment in dayAppointments)
            {
                var subject = CreateLabel(appointment.Subject, appointmentTextStyle);
                subject.Background = appointment.Background;
                subject.MaxLines = 1;
                subject.LineBreakMode = LineBreakMode.TailTruncation;
                subject.Padding = new Thickness(2, 0);
                stack.Add(subject);
            }
        }

        /// <summary>
        /// The scheduler receives the tapped date and a copy of the day's appointments as a
        /// read-only list of objects.
        /// </summary>
        private void OnCellTapped(DateTime date, List<SchedulerAppointment> dayAppointments)
        {
            var args = new SchedulerTappedEventArgs()
            {
                Date = date,
                Element = SchedulerElement.SchedulerCell,
                Appointments = new ReadOnlyCollection<object>(dayAppointments.Cast<object>().ToList()),
            };
            ((ISchedulerTouchGesture)schedulerViewInfo).OnTappedCallBack(args, false);
        }

        private int GetColumn(int column)
        {
            // Mirrors the column in right-to-left layouts: column 0 becomes 6 and column 6 becomes
            // 0.
            return schedulerViewInfo.IsRTLLayout ? 6 - column : column;
        }

        /// <summary>
        /// Copies colour, size, attributes, family and auto-scaling from the text style; the style
        /// must not be null.
        /// </summary>
        private static Label CreateLabel(string text, SchedulerTextStyle textStyle)
        {
            return new Label()
            {
                Text = text,
                TextColor = textStyle.TextColor,
                FontSize = textStyle.FontSize,
                FontAttributes = textStyle.FontAttributes,
                FontFamily = textStyle.FontFamily,
                FontAutoScalingEnabled = textStyle.FontAutoScalingEnabled,
            };
        }
    }
}
