/*
 * Shows the seven day-of-week header cells above a vertically navigated month view. It either
 * draws their text on the canvas or hosts views built from the month view's ViewHeaderTemplate.
 * The constructor builds the template cells once. UpdateVisibleDatesChange then redraws, or
 * rebinds or rebuilds the cells and re-measures, and MeasureContent and ArrangeContent size the
 * cells and lay them out in one row, mirrored for right-to-left. Both paths share the visibleDates
 * list and the scheduler view info, and split the width left after the week number column into
 * seven equal cells. Taps within the header height are turned into a date and raised as a view
 * header interaction.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PointerEventArgs = Syncfusion.Maui.Core.Internals.PointerEventArgs;

namespace Syncfusion.Maui.Scheduler
{
    internal class VerticalMonthViewHeader : SfView, ITapGestureListener, ITouchListener
    {
        /// <summary>
        /// Template-built header cells, kept in the same order they were added as children so
        /// arrangement places them left to right. The list exists only when the constructor saw a
        /// template and vertical navigation; otherwise it stays null and every list update through
        /// the null-conditional calls is skipped.
        /// </summary>
        private List<View>? viewHeaderCells;

        private ISchedulerViewInfo? schedulerViewInfo;

        /// <summary>
        /// Dates of the visible month grid. The header reads only its first seven entries to name
        /// the columns, or an entry chosen by week count to pick the month.
        /// </summary>
        private List<DateTime>? visibleDates;

        internal VerticalMonthViewHeader(ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates)
        {
            this.visibleDates = visibleDates;
            // Drawing above the content lets the canvas text and bottom border sit over any hosted
            // child views.
            DrawingOrder = DrawingOrder.AboveContent;
            this.schedulerViewInfo = schedulerViewInfo;
            // Template cells are created only for vertical navigation; without a template nothing
            // is created here and OnDraw paints the header instead.
            if (this.schedulerViewInfo.MonthView.ViewHeaderTemplate != null &&
                this.schedulerViewInfo.MonthView.NavigationDirection == SchedulerMonthNavigationDirection.Vertical)
            {
                int numberOfVisibleWeeks = SchedulerViewHelper.GetNumberOfVisibleWeeks(this.schedulerViewInfo.MonthView);
                viewHeaderCells = new List<View>();
                CreateViewHeaderCells(numberOfVisibleWeeks);
            }
        }

       void ITapGestureListener.OnTap(TapEventArgs e)
        {
            // Taps go through the shared interaction handler, which ignores points outside the
            // header row.
            this.OnInteractionEvent(e.TapPoint, true, e.TapCount);
        }

        void ITouchListener.OnTouch(PointerEventArgs e)
        {
            double viewHeaderHeight = SchedulerViewHelper.GetViewHeaderHeight(schedulerViewInfo!.View, schedulerViewInfo.MonthView.ViewHeaderSettings.Height);
            float weekNumberWidth = SchedulerViewHelper.GetMonthWeekNumberWidth(schedulerViewInfo.ShowWeekNumber);
        }

        internal void UpdateVisibleDatesChange(List<DateTime> visibleDates)
        {
            // This is a reference comparison, so passing the same list instance again does nothing
            // even if its contents changed.
            if (this.visibleDates == visibleDates)
            {
                return;
            }
            if (schedulerViewInfo?.MonthView.ViewHeaderTemplate == null)
            {
                this.visibleDates = visibleDates;
                // Without a template the new dates only need a repaint, because OnDraw reads
                // visibleDates directly.
                InvalidateDrawable();
            }
            else
            {
                int numberOfVisibleWeeks = SchedulerViewHelper.GetNumberOfVisibleWeeks(schedulerViewInfo.MonthView);
                this.visibleDates = visibleDates;
                // With six weeks the grid starts and ends with days of neighbouring months, so the
                // middle date picks the month. For example, 42 dates give index 21, which lies in
                // the displayed month. With fewer weeks the first date's month is used.
                UpdateViewHeaderTemplateViews(numberOfVisibleWeeks == 6 ? this.visibleDates[this.visibleDates.Count / 2].Month : this.visibleDates[0].Month, numberOfVisibleWeeks);
                // Re-measuring lets rebuilt or rebound template cells be sized and arranged again.
                InvalidateMeasure();
            }
        }

        internal void UpdateViewLayout()
        {
            if (schedulerViewInfo!.MonthView.ViewHeaderTemplate == null)
            {
                // Drawn headers repaint; template headers need a new measure and arrange pass to
                // follow size or setting changes.
                InvalidateDrawable();
            }
            else
            {
                this.InvalidateMeasure();
            }
        }

        internal void RemoveViewHeadercellsHandler()
        {
            if (viewHeaderCells != null)
            {
                foreach (View element in viewHeaderCells)
                {
                    // Each cell is detached both through the view's Remove and from Children
                    // before its platform handler is disconnected.
                    base.Remove(element);
                    Children.Remove(element);
                    // Handlers are disconnected only when a platform view was created, so cells
                    // that were never realised are skipped.
                    if (element.Handler != null && element.Handler.PlatformView != null)
                    {
                        element.Handler.DisconnectHandler();
                    }
                }

                // Clearing the list keeps later creation from appending to stale entries, which
                // would break the index-to-date mapping.
                viewHeaderCells.Clear();
            }
        }

        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            // Template headers are real child views, so the canvas draws neither text nor border
            // for them.
            if (visibleDates == null || schedulerViewInfo!.MonthView.ViewHeaderTemplate != null)
            {
                return;
            }

            canvas.SaveState();
            bool isRtl = schedulerViewInfo!.IsRTLLayout;
            DateTime targetDate = this.visibleDates![this.visibleDates.Count / 2];
            SchedulerMonthView monthView = schedulerViewInfo.MonthView;
            int numberOfVisibleWeeks = SchedulerViewHelper.GetNumberOfVisibleWeeks(monthView);
            var viewheaderheight = SchedulerViewHelper.GetViewHeaderHeight(schedulerViewInfo.View, monthView.ViewHeaderSettings.Height);
            float weekNumberWidth = SchedulerViewHelper.GetMonthWeekNumberWidth(schedulerViewInfo.ShowWeekNumber);
            // The week number column is taken out first. For example, a width of 757 with a 50
            // wide week number column gives cells 101 wide.
            float width = dirtyRect.Width - weekNumberWidth;
            float viewHeaderCellWidth = width / 7;
            // Left-to-right starts after the week number column and steps right. Right-to-left
            // starts at the last cell slot before that column and steps left, leaving the column
            // on the right.
            float currentXPosition = isRtl ? width - viewHeaderCellWidth : weekNumberWidth;
            if (schedulerViewInfo.MonthView.ViewHeaderTemplate == null && schedulerViewInfo.MonthView.NavigationDirection == SchedulerMonthNavigationDirection.Vertical)
            {
                DrawViewHeader(canvas, isRtl, dirtyRect, viewHeaderCellWidth, viewheaderheight, currentXPosition, targetDate.Month, numberOfVisibleWeeks);
            }

            canvas.RestoreState();

            canvas.SaveState();
            // Offsetting the 1-unit stroke by half its thickness keeps the whole bottom border
            // line inside the view's height.
            float borderBottomSideStrokeThicknessHalf = 0.5f;
            canvas.StrokeSize = 1;
            canvas.StrokeColor = SchedulerViewHelper.BrushToColorConverter(schedulerViewInfo.CellBorderBrush);
            canvas.DrawLine(new PointF(0, (float)dirtyRect.Height - borderBottomSideStrokeThicknessHalf), new PointF(dirtyRect.Width, (float)dirtyRect.Height - borderBottomSideStrokeThicknessHalf));
            canvas.RestoreState();
        }

        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            base.MeasureContent(widthConstraint, heightConstraint);
            if (schedulerViewInfo!.MonthView.ViewHeaderTemplate != null && viewHeaderCells != null)
            {
                // Infinite constraints become 0 so the per-cell width stays finite. The method
                // still returns the original constraints.
                var width = !double.IsFinite(widthConstraint) ? 0 : widthConstraint;
                var height = !double.IsFinite(heightConstraint) ? 0 : heightConstraint;
                double viewHeaderHeight = SchedulerViewHelper.GetViewHeaderHeight(schedulerViewInfo!.View, schedulerViewInfo.MonthView.ViewHeaderSettings.Height);
                double weekNumberWidth = SchedulerViewHelper.GetMonthWeekNumberWidth(schedulerViewInfo.ShowWeekNumber);
                double viewHeaderCellWidth = ((double)width - weekNumberWidth) / 7;
                int numberOfVisibleWeeks = SchedulerViewHelper.GetNumberOfVisibleWeeks(schedulerViewInfo.MonthView);

                // Only children tracked in viewHeaderCells are measured, each at one cell width by
                // the header height.
                foreach (IView child in this.Children)
                {
                    if (viewHeaderCells != null && viewHeaderCells.Count != 0 && viewHeaderCells.Contains(child))
                    {
                        child.Measure(viewHeaderCellWidth, viewHeaderHeight);
                    }
                }
            }

            return new Size(widthConstraint, heightConstraint);
        }

        protected override Size ArrangeContent(Rect bounds)
        {
            if (schedulerViewInfo!.MonthView.ViewHeaderTemplate != null && viewHeaderCells != null
                && schedulerViewInfo.MonthView.NavigationDirection == SchedulerMonthNavigationDirection.Vertical)
            {
                double weekNumberWidth = SchedulerViewHelper.GetMonthWeekNumberWidth(schedulerViewInfo.ShowWeekNumber);
                double width = bounds.Width - weekNumberWidth;
                double viewHeaderHeight = SchedulerViewHelper.GetViewHeaderHeight(schedulerViewInfo!.View, schedulerViewInfo.MonthView.ViewHeaderSettings.Height);
                double viewHeaderCellWidth = width / 7;
                int numberOfVisibleWeeks = SchedulerViewHelper.GetNumberOfVisibleWeeks(schedulerViewInfo.MonthView);
                bool isRtl = schedulerViewInfo.IsRTLLayout;
                // Children are visited in insertion order, so the first template cell takes the
                // leftmost slot in left-to-right layout and the rightmost in right-to-left.
                double currentMonthCellXPosition = !isRtl ? weekNumberWidth : width - viewHeaderCellWidth;
                double widthConstrain = !isRtl ? viewHeaderCellWidth : -viewHeaderCellWidth;
                foreach (View control in Children)
                {
                    if (viewHeaderCells != null && viewHeaderCells.Count != 0 && viewHeaderCells.Contains(control))
                    {
                        // Layout bounds are set on each cell before the base arrangement runs.
                        AbsoluteLayout.SetLayoutBounds(
                           control,
                           new Rect(currentMonthCellXPosition, 0, viewHeaderCellWidth, viewHeaderHeight));
                        currentMonthCellXPosition += widthConstrain;
                    }
                }
            }

            return base.ArrangeContent(bounds);
        }

        private void CreateViewHeaderCells(int numberOfVisibleWeeks)
        {
            // The initial build always takes the month of the middle visible date, whatever the
            // week count.
            int month = this.visibleDates![this.visibleDates!.Count / 2].Month;
            DataTemplate dataTemplate = schedulerViewInfo!.MonthView.ViewHeaderTemplate!;
            if (dataTemplate is DataTemplateSelector templateSelector)
            {
                // With a selector, each of the seven dates may get a different template, so cells
                // are built per date.
                CreateViewHeaderCells(month, templateSelector, numberOfVisibleWeeks);
            }
            else
            {
                // The helper returns the date for the first column, and column n is bound to that
                // date plus n days.
                DateTime firstMonthCellDate = SchedulerViewHelper.GetMonthViewHeaderDates(schedulerViewInfo, visibleDates, month, numberOfVisibleWeeks);

                for (int day = 0; day < 7; day++)
                {
                    CreateViewHeaderCellTemplateView(dataTemplate, firstMonthCellDate.AddDays(day));
                }
            }
        }

        private void CreateViewHeaderCells(int currentMonth, DataTemplateSelector? templateSelector, int numberOfVisibleWeeks)
        {
            if (templateSelector == null)
            {
                return;
            }

            DateTime firstMonthCellDate = SchedulerViewHelper.GetMonthViewHeaderDates(schedulerViewInfo, visibleDates, currentMonth, numberOfVisibleWeeks);

            for (int day = 0; day < 7; day++)
            {
                DateTime viewCellDate = firstMonthCellDate.AddDays(day);
                // The selector receives the cell date and the month view, and its result is used
                // without a null check.
                DataTemplate viewCellTemplate = templateSelector.SelectTemplate(viewCellDate, schedulerViewInfo!.MonthView)!;
                CreateViewHeaderCellTemplateView(viewCellTemplate, viewCellDate);
            }
        }

        private void CreateViewHeaderCellTemplateView(DataTemplate viewCellTemplate, DateTime viewCellDate)
        {
            View viewCell = SchedulerViewHelper.CreateTemplateView(viewCellTemplate, viewCellDate, schedulerViewInfo!.IsRTLLayout);
            // The view joins the tracked list and the children in the same step, keeping both in
            // the same order.
            viewHeaderCells?.Add(viewCell);
            this.Add(viewCell);
        }

        private void UpdateViewHeaderTemplateViews(int currentMonth, int numberOfVisibleWeeks)
        {
            DataTemplate? dataTemplate = schedulerViewInfo!.MonthView.ViewHeaderTemplate;
            if (dataTemplate is DataTemplateSelector templateSelector)
            {
                // A selector may return a different template for the new dates, so all cells are
                // discarded and rebuilt rather than rebound.
                RemoveViewHeadercellsHandler();
                CreateViewHeaderCells(currentMonth, templateSelector, numberOfVisibleWeeks);
            }
            else
            {
                // The first visible date is used when it already falls in the current month or the
                // grid has fewer than six weeks. Otherwise it is a day of the previous month, and
                // the binding shifts one week later so the header dates lie in the displayed
                // month.
                DateTime firstMonthCellDate = visibleDates![0].Month == currentMonth || numberOfVisibleWeeks != 6 ? this.visibleDates![0] : visibleDates[0].Date.AddDays(7);
                for (int viewCellNumber = 0; viewCellNumber < viewHeaderCells?.Count; viewCellNumber++)
                {
                    View viewCell = viewHeaderCells[viewCellNumber];
                    DateTime viewCellDate = firstMonthCellDate.AddDays(viewCellNumber);
                    // A plain template keeps its existing views, and only the date each one is
                    // bound to changes.
                    viewCell.BindingContext = viewCellDate;
                }
            }
        }

        private void DrawViewHeader(ICanvas canvas, bool isRtl, RectF dirtyRect, float viewHeaderCellWidth, float viewHeaderHeight, float currentXPosition,
            int targetMonth, int numberOfVisibleWeeks)
        {
            if (this.schedulerViewInfo == null || this.visibleDates == null)
            {
                return;
            }

            string viewCellText;
            float gap = isRtl ? -viewHeaderCellWidth : viewHeaderCellWidth;
            SchedulerViewHeaderSettings viewHeaderSettings = this.schedulerViewInfo.MonthView.ViewHeaderSettings;

            // Background for view header.
            Color viewHeaderBackgroundColor = SchedulerViewHelper.BrushToColorConverter(viewHeaderSettings.Background);
            // A transparent background skips the fill, so only the text is drawn over whatever
            // lies behind.
            if (viewHeaderBackgroundColor != Colors.Transparent)
            {
                canvas.FillColor = viewHeaderBackgroundColor;
                canvas.FillRectangle(0, 0, dirtyRect.Width, viewHeaderHeight);
            }

            // Present or another month day cells in view header.
            float viewHeaderDayTextSize = SchedulerViewHelper.GetViewHeaderDayTextSize(this.schedulerViewInfo.View, viewHeaderSettings.DayTextStyle.FontSize);
            SchedulerTextStyle regularViewHeaderDayTextStyle = new SchedulerTextStyle()
            {
                FontSize = viewHeaderDayTextSize,
                FontFamily = viewHeaderSettings.DayTextStyle.FontFamily,
                FontAttributes = viewHeaderSettings.DayTextStyle.FontAttributes,
                TextColor = viewHeaderSettings.DayTextStyle.TextColor,
                FontAutoScalingEnabled = viewHeaderSettings.DayTextStyle.FontAutoScalingEnabled,
            };

            // Highlight the todaySettings alignment text in month view header.
            SchedulerTextStyle todayViewHeaderDayTextStyle = new SchedulerTextStyle()
            {
                FontSize = viewHeaderDayTextSize,
                FontFamily = viewHeaderSettings.DayTextStyle.FontFamily,
                FontAttributes = viewHeaderSettings.DayTextStyle.FontAttributes,
                FontAutoScalingEnabled = viewHeaderSettings.DayTextStyle.FontAutoScalingEnabled,
                TextColor = SchedulerViewHelper.BrushToColorConverter(schedulerViewInfo.TodayHighlightBrush),
            };

            Microsoft.Maui.Graphics.VerticalAlignment viewHeaderTextAlignment = Microsoft.Maui.Graphics.VerticalAlignment.Center;

            // Get current UICultureInfo
            CultureInfo uiCultureInfo = SchedulerViewHelper.GetCurrentUICultureInfo(this.schedulerViewInfo.CalendarType);

            // Check DateTime.Today is within month view cell's visible dates collection or not.
            bool isTodayInMonthViewCellsCollection = numberOfVisibleWeeks != 6 && this.visibleDates.Contains(DateTime.Now.Date);
            // At least seven dates are needed because one column is drawn for each of the first
            // seven entries.
            if (this.visibleDates != null && this.visibleDates.Count >= 7)
            {
                for (int dayCell = 0; dayCell < 7; dayCell++)
                {
                    DateTime visibleDate = this.visibleDates[dayCell];

                    // Check visible dates collection has "DateTime.Today" value. if it containsKey highlight the visible date day header.
                    SchedulerTextStyle regulardayViewHeaderDayTextStyle = (visibleDate.DayOfWeek == DateTime.Now.DayOfWeek && ((visibleDate.Month == DateTime.Now.Month && visibleDate.Year == DateTime.Now.Year && numberOfVisibleWeeks == 6) || isTodayInMonthViewCellsCollection))
                                                    ? todayViewHeaderDayTextStyle
                                                    : regularViewHeaderDayTextStyle;

                    // The date is first formatted with the default day format in the calendar's UI
                    // culture, then passed with DayFormat and the calendar type to build the final
                    // header text.
                    viewCellText = SchedulerViewHelper.GetViewHeaderDayText(SchedulerView.Month, viewHeaderSettings.DayFormat, visibleDate.ToString(SchedulerViewHelper.GetDefaultDayFormat(viewHeaderSettings), uiCultureInfo), this.schedulerViewInfo.CalendarType);

                    // Draw day text.
                    SchedulerViewHelper.DrawText(canvas, viewCellText, regulardayViewHeaderDayTextStyle, new RectF(currentXPosition, 0, viewHeaderCellWidth, viewHeaderHeight), Microsoft.Maui.Graphics.HorizontalAlignment.Center, viewHeaderTextAlignment);

                    // Moving current x position to next view header position.
                    currentXPosition += gap;
                }
            }
        }

        private void OnInteractionEvent(Point locationPoint, bool isTapped, int tapCount = 1)
        {
            double viewHeaderHeight = SchedulerViewHelper.GetViewHeaderHeight(schedulerViewInfo!.View, schedulerViewInfo.MonthView.ViewHeaderSettings.Height);
            float weekNumberWidth = SchedulerViewHelper.GetMonthWeekNumberWidth(schedulerViewInfo.ShowWeekNumber);
            double width = this.Width - weekNumberWidth;
            // The x position is measured from the start of the cell area: left-to-right subtracts
            // the week number width, right-to-left counts back from the cell area's right edge.
            // For example, with a 50 wide column a left-to-right tap at x 250 becomes 200.
            double touchedXPosition = schedulerViewInfo!.IsRTLLayout ? width - locationPoint.X : locationPoint.X - weekNumberWidth;
            double touchedYPosition = locationPoint.Y - viewHeaderHeight;
            // Touches on the week number column give a negative x and raise no event.
            if (touchedXPosition < 0)
            {
                //Do nothing
            }
            else if (touchedYPosition < 0)
            {
                // A negative y means the tap fell within the header height. The date is resolved
                // from x alone against the cell area width, and the event is raised even if no
                // date is found.
                DateTime? date = SelectionHelper.GetMonthViewSelectedDate(new Point(touchedXPosition, 0), schedulerViewInfo.MonthView, true, visibleDates, width, this.Height);
                (schedulerViewInfo as IInteractionInfo).TriggerSchedulerInteractionEvent(isTapped, tapCount, date, SchedulerElement.ViewHeader);
            }
        }
    }
}
