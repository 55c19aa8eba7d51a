/*
 * Hosts a timeline scheduler view as two stacked scroll views: a horizontal header strip on top
 * and the time-slot grid below. Each scroll view wraps its own layout, and both layouts get the
 * same visible dates, disabled dates and time-slot count. Scrolling either view copies its X
 * offset to the other. When resources are shown, the grid also scrolls vertically and reports its
 * Y offset to the view info. Scheduler notifications are forwarded to both layouts, followed by a
 * direct measure and arrange pass when sizes may change. Drag-and-drop and keyboard navigation
 * convert between points, date-times and scroll offsets using the same interval size and slot
 * count.
 */
namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Implements the scheduler's layout, scroll and view interfaces, so the owning scheduler
    /// drives this control through those contracts while this class routes each call to the header
    /// layout, the grid layout or the scroll views.
    /// </summary>
    internal class TimelineViewControl : SchedulerLayout, INotifySchedulerLayout, ISchedulerView, INotifyTimeSlotLayout, ITimelineScrollTo, IScrollYPosition
    {
        /// <summary>
        /// Scroll view around the time-slot grid. It scrolls horizontally only, or in both
        /// directions when a resource view is shown (see SetTimeSlotScrollOrientation).
        /// </summary>
        private Syncfusion.Maui.Core.CustomScrollLayout? timeSlotScrollView;
        private TimelineViewLayout timelineViewLayout;
        private TimelineHeaderLayout timelineHeaderLayout;
        /// <summary>
        /// Scroll view around the header layout. Its scroll bar is hidden, and its X offset is kept
        /// equal to the grid's X offset.
        /// </summary>
        private Syncfusion.Maui.Core.CustomScrollLayout? headerScrollView;
        /// <summary>
        /// Number of slots per visible date. Both child layouts receive it, and every
        /// position-to-date and date-to-offset conversion here divides or multiplies by it, so it
        /// has to be refreshed through UpdateTimeSlotCount when the timeline settings change.
        /// </summary>
        private int timeSlotCount;
        /// <summary>
        /// Grid height below the header, cached so that LayoutMeasure invalidates the grid's
        /// measure only when this height actually changes.
        /// </summary>
        private double timeSlotViewPortHeight;
        /// <summary>
        /// Kept here as well as in the child layouts because key navigation checks it to step past
        /// disabled dates.
        /// </summary>
        private List<DateTime>? disabledDates;
        internal TimelineViewControl(ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates,
            List<DateTime>? disabledDates, DateTime? moveToDate)
        {
            this.VisibleDates = visibleDates;
            this.SchedulerViewInfo = schedulerViewInfo;
            this.disabledDates = disabledDates;

            // Computed before the child layouts are built, because both constructors take the slot
            // count.
            this.timeSlotCount = SchedulerViewHelper.GetHorizontalLinesCount(this.SchedulerViewInfo.TimelineView, this.SchedulerViewInfo.View);

            this.timelineHeaderLayout = new TimelineHeaderLayout(this.SchedulerViewInfo, this.VisibleDates, disabledDates, this.timeSlotCount, this);
            this.timelineViewLayout = new TimelineViewLayout(this.SchedulerViewInfo, this.VisibleDates, disabledDates, moveToDate, this.timeSlotCount, this);

            this.timeSlotScrollView = new Syncfusion.Maui.Core.CustomScrollLayout
            {
                Content = this.timelineViewLayout
            };

            // The grid's Scrolled handler mirrors X to the header and, for resource views, reports
            // Y; it is removed again in RemoveHandler.
            this.timeSlotScrollView.Scrolled += this.OnTimeSlotScrollViewScrolled;
            this.SetTimeSlotScrollOrientation();

            this.headerScrollView = new Syncfusion.Maui.Core.CustomScrollLayout
            {
                Orientation = ScrollOrientation.Horizontal,
                Content = this.timelineHeaderLayout
            };

            this.headerScrollView.Scrolled += OnHeaderScrollViewScrolled;
            // The header never shows its own scroll bar; the user scrolls the grid and the header
            // follows.
            this.headerScrollView.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
            // Measure and arrange find the two children by reference, not by their index in
            // Children.
            this.Add(this.headerScrollView);
            this.Add(this.timeSlotScrollView);
        }

        public List<DateTime> VisibleDates { get; set; }

        public ISchedulerViewInfo SchedulerViewInfo { get; set; }

        public void UpdateDisabledDatesChange(List<DateTime> disabledDates)
        {
            this.disabledDates = disabledDates;
            // The cached list is replaced first so that key navigation sees the same disabled
            // dates the layouts draw.
            this.timelineViewLayout.UpdateDisabledDatesChange(disabledDates);
            this.timelineHeaderLayout.UpdateDisabledDatesChange(disabledDates);
        }

        void INotifySchedulerLayout.UpdateLayoutInteraction(bool hasInteraction)
        {
            // The whole control is disabled while an external interaction such as a drag is in
            // progress, and enabled again when it ends.
            this.IsEnabled = !(hasInteraction);
        }

        (DateTime calculatedDateTime, SchedulerResource? draggingResource) INotifySchedulerLayout.GetPositionToDateTime(Rect layoutBounds,
            Point currentPoint, Point layoutPoint)
        {
            // Converts a drag pointer into the date-time under the dragged appointment's leading
            // edge, plus the resource row under the pointer. layoutPoint is in viewport
            // coordinates, so ScrollX is added to get content X, and in RTL that content X is
            // mirrored against the grid width.
            var timelineView = this.SchedulerViewInfo.TimelineView;
            var draggingResource = this.GetDraggingResource(layoutPoint);
            var layoutWidth = this.timelineViewLayout.Width;
            var dayRectWidth = layoutWidth / this.SchedulerViewInfo.VisibleDates.Count;
            var timeIntervalSize = SchedulerViewHelper.GetTimeIntervalSize(timelineView.TimeIntervalWidth, this.SchedulerViewInfo.View, dayRectWidth, this.timeSlotCount);
            var viewDates = this.SchedulerViewInfo.VisibleDates;
            var scrollOffset = this.timeSlotScrollView!.ScrollX;
            var offsetX = layoutPoint.X + scrollOffset;
            var isRTLLayout = this.SchedulerViewInfo.IsRTLLayout;
            layoutPoint.X = isRTLLayout ? layoutWidth - offsetX : offsetX;

            //// For RTL, X < 0f represents layoutWidth + X; and X > layoutWidth represents 0 + X.
            if ((isRTLLayout && viewDates.Count * this.timeSlotCount * timeIntervalSize < layoutPoint.X) || ((isRTLLayout && layoutPoint.X <= 0)))
            {
                // In RTL, points past the last slot, or at or before zero, return the default date
                // with no resource.
                return (default, null);
            }

            // Subtracts the pointer's distance from the appointment's leading edge (the right edge
            // in RTL), so the result is where the appointment would start rather than where the
            // pointer is.
            var diff = isRTLLayout ? layoutPoint.X - (layoutBounds.Right - currentPoint.X) : layoutPoint.X - (currentPoint.X - layoutBounds.Left);
            // TimelineMonth uses the pointer position itself instead of the appointment edge.
            offsetX = this.SchedulerViewInfo.View != SchedulerView.TimelineMonth ? diff : layoutPoint.X;
            // With timeIntervalSize 50, timeSlotCount 24 and offsetX 1325, horizontalPosition is
            // 26.5 slots and index is 26.5 / 24 ≈ 1.10, so the second visible date is picked.
            var horizontalPosition = offsetX / timeIntervalSize;
            var index = horizontalPosition / this.timeSlotCount;
            // Negative positions clamp to the first date and positions past the end clamp to the
            // last date; the (int) cast truncates the fractional index.
            if (index <= 0)
            {
                index = 0;
            }
            else if (index >= viewDates.Count)
            {
                index = viewDates.Count - 1;
            }

            var date = index < viewDates.Count ? viewDates[(int)index] : viewDates.Last();
            // In the example, 26.5 % 24 leaves 2.5 slots into that date. The value stays
            // fractional, so a drop can land between slot lines.
            double moveToTime = horizontalPosition % this.timeSlotCount;
            var interval = SchedulerViewHelper.GetTimeInterval(this.SchedulerViewInfo.TimelineView);
            // With a 30-minute interval and StartHour 8, this gives 2.5 * 30 + 480 = 555 minutes,
            // which is 09:15 on the picked date.
            var totalMinutesToAdd = (moveToTime * interval) + TimeSpan.FromHours(this.SchedulerViewInfo.TimelineView.StartHour).TotalMinutes;
            return (date.Date.AddMinutes(totalMinutesToAdd), draggingResource);
        }

        AutoScrollPosition INotifySchedulerLayout.GetAutoScrollPosition(AppointmentViewInfo? appointmentViewInfo,
            Point currentPoint, Point layoutPoint)
        {
            // Returns None when no appointment is being dragged, when no view info is set, or when
            // the pointer is at the zero point.
            if (appointmentViewInfo == null || this.SchedulerViewInfo == null || layoutPoint == Point.Zero)
            {
                return AutoScrollPosition.None;
            }

            var bounds = appointmentViewInfo.AppointmentViewRect;
            var lineLayoutWidth = this.timelineViewLayout.Width;
            var currentPointX = layoutPoint.X + this.timeSlotScrollView!.ScrollX;
            var currentPointY = this.timeSlotScrollView.ScrollY;
            var scrollViewHeight = this.timeSlotScrollView.Frame.Height + currentPointY;
            // appLeft and appRight are the dragged appointment's edges in content coordinates: the
            // pointer's content X shifted by its distance to each edge of the appointment bounds.
            // With ScrollX 200, layoutPoint.X 30, currentPoint.X 130 and bounds.Left 100,
            // currentPointX is 230 and appLeft is 230 - 30 = 200.
            var appLeft = currentPointX - (currentPoint.X - bounds.Left);
            var appRight = currentPointX + (bounds.Right - currentPoint.X);
            var timeRulerWidth = lineLayoutWidth;
            var scrollViewWidth = this.timeSlotScrollView.Frame.Width;
            // The checks run in a fixed order. Reaching the start or end of all content reports a
            // swipe, which navigates to another date range. Only after that are the viewport edges
            // checked for a plain scroll, and the vertical edges last.
            if (appLeft <= 0)
            {
                return AutoScrollPosition.LeftSwipe;
            }
            else if (appRight >= timeRulerWidth)
            {
                return AutoScrollPosition.RightSwipe;
            }
            else if (layoutPoint.X - (currentPoint.X - bounds.Left) <= 0)
            {
                return AutoScrollPosition.Left;
            }
            else if (layoutPoint.X + (bounds.Right - currentPoint.X) >= scrollViewWidth)
            {
                return AutoScrollPosition.Right;
            }
            else if (currentPointY > layoutPoint.Y)
            {
                return AutoScrollPosition.Top;
            }
            else if (layoutPoint.Y > scrollViewHeight)
            {
                return AutoScrollPosition.Bottom;
            }
            else if (layoutPoint.X > lineLayoutWidth || layoutPoint.X < 0)
            {
                return AutoScrollPosition.None;
            }

            return AutoScrollPosition.None;
        }

        void INotifySchedulerLayout.UpdateScrollOnDrag(AutoScrollPosition scrollPosition)
        {
            // None returns early, so neither navigation nor scrolling happens.
            if (scrollPosition == AutoScrollPosition.None)
            {
                return;
            }

            var interactionInfo = this.SchedulerViewInfo;
            var dragDropSettings = interactionInfo.DragDropSettings;
            var x = this.timeSlotScrollView!.ScrollX;
            var y = this.timeSlotScrollView.ScrollY;
            var allowNavigation = dragDropSettings.AllowNavigation;
            var allowScroll = dragDropSettings.AllowScroll;
            // A swipe navigates only when AllowNavigation is set, and it navigates even when
            // AllowScroll is off, because that check comes afterwards.
            if (allowNavigation && scrollPosition == AutoScrollPosition.LeftSwipe)
            {
                interactionInfo.Backward();
            }
            else if (allowNavigation && scrollPosition == AutoScrollPosition.RightSwipe)
            {
                interactionInfo.Forward();
            }

            if (!allowScroll)
            {
                return;
            }

            // Each call moves the grid 10 units. scrollPosition holds a single value, so at most
            // one of the four scroll branches runs per call.
            if (scrollPosition == AutoScrollPosition.Left)
            {
                this.TimeSlotScrollTo(x - 10, y);
            }
            else if (scrollPosition == AutoScrollPosition.Right)
            {
                this.TimeSlotScrollTo(x + 10, y);
            }

            if (scrollPosition == AutoScrollPosition.Top)
            {
                this.TimeSlotScrollTo(x, y - 10);
            }
            else if (scrollPosition == AutoScrollPosition.Bottom)
            {
                this.TimeSlotScrollTo(x, y + 10);
            }
        }

        void INotifySchedulerLayout.UpdateSelection(Point point, bool isForTouchSelection, int userInput, bool isPointerClicked)
        {
            this.timelineViewLayout.OnInteractionEvent(point, isForTouchSelection, userInput);
        }

        public void UpdateVisibleDatesChange(List<DateTime> visibleDates, bool callFromDateTimeMove = false)
        {
            // Compares list references, so passing the same list instance skips everything, even
            // if its contents were changed.
            if (this.VisibleDates == visibleDates)
            {
                return;
            }

            // A full relayout is needed only when the number of dates changes; with the same count
            // the existing sizes are reused.
            var isViewDatesChanged = this.VisibleDates.Count != visibleDates.Count;

            this.VisibleDates = visibleDates;
            this.timelineViewLayout.UpdateVisibleDatesChange(visibleDates);
            this.timelineHeaderLayout.UpdateVisibleDatesChange(visibleDates);

            if (isViewDatesChanged)
            {
                this.UpdateLayout();
            }

            // Resets the grid to the start of the range: offset 0 for LTR, or the full content
            // width for RTL, whose first date is drawn at the right end.
            var offsetX = this.SchedulerViewInfo.IsRTLLayout ? this.timeSlotScrollView!.ContentSize.Width : 0;
            this.TimeSlotScrollTo(offsetX, this.timeSlotScrollView!.ScrollY);
        }

        public void UpdateVisibleAppointments(List<SchedulerAppointment> visibleAppointments, bool callFromDateTimeMove = false)
        {
            // Resource rows change how appointments are filtered and placed, and whether row
            // heights have to be recomputed.
            var canShowResourceView = ResourceViewHelper.CanShowResourceView(this.SchedulerViewInfo);

            visibleAppointments = AppointmentsViewHelper.GetTimelineVisibleAppointments(visibleAppointments,
                this.SchedulerViewInfo,
                this.VisibleDates,
                canShowResourceView);

            var timelineVisibleAppointments = AppointmentsViewHelper.UpdateTimelineAppointmentsViewInfo(this.SchedulerViewInfo,
                visibleAppointments, this.VisibleDates, canShowResourceView);

            // Grid height is the desired height minus the header height. It can be zero or
            // negative before the first measure, which the condition below checks.
            this.timeSlotViewPortHeight = this.DesiredSize.Height - SchedulerViewHelper.GetTimelineHeaderLayoutHeight(this.SchedulerViewInfo);
            if (canShowResourceView)
            {
                var resourceAppCount = ResourceViewHelper.GetResourceAppointmentsCount(this.SchedulerViewInfo, timelineVisibleAppointments);
                // With a positive VisibleResourceCount, row heights are split from the viewport
                // height, so that height must be known. A negative count computes heights without
                // it. Otherwise the existing heights are kept and only the per-resource
                // appointment counts are refreshed.
                if ((this.SchedulerViewInfo.ResourceView.VisibleResourceCount > 0 && this.timeSlotViewPortHeight > 0)
                    || this.SchedulerViewInfo.ResourceView.VisibleResourceCount < 0)
                {
                    ResourceViewHelper.UpdateResourceHeightsInfo(this.SchedulerViewInfo, resourceAppCount, this.timeSlotViewPortHeight,
                        callFromDateTimeMove);
                }
                else
                {
                    this.SchedulerViewInfo.UpdateResourceHeightInfo(this.SchedulerViewInfo.ResourceHeightInfo, resourceAppCount);
                }

                this.timelineViewLayout.UpdateVisibleAppointments(timelineVisibleAppointments);
                // Row heights may have changed with the new appointments, so the grid is
                // remeasured and rearranged at once.
                this.UpdateAutoRowHeightLayout();
            }
            else
            {
                this.timelineViewLayout.UpdateVisibleAppointments(timelineVisibleAppointments);
            }
        }

        void INotifyTimeSlotLayout.UpdateCurrentTimeIndicator()
        {
            this.timelineViewLayout.UpdateCurrentTimeIndicator();
        }

        void INotifySchedulerLayout.UpdateTodayTimer()
        {
            this.timelineViewLayout.UpdateTodayTimer();
            this.timelineHeaderLayout.UpdateTodayTimer();
        }

        void INotifyTimeSlotLayout.UpdateTimeSlotCount(bool isRepaint = false)
        {
            // Both layouts get the new count. isRepaint means the layouts only redraw, so the
            // measure and arrange pass below is skipped.
            this.timeSlotCount = SchedulerViewHelper.GetHorizontalLinesCount(this.SchedulerViewInfo.TimelineView, this.SchedulerViewInfo.View);
            this.timelineViewLayout.UpdateTimeSlotCount(this.timeSlotCount, isRepaint);
            this.timelineHeaderLayout.UpdateTimeSlotCount(this.timeSlotCount, isRepaint);
            if (isRepaint)
            {
                return;
            }

            this.UpdateLayout();
        }

        public void RemoveHandler()
        {
            // Each child layout detaches its own handlers first. Each scroll view is then removed
            // from this control, unsubscribed and emptied so the layout is released, and a
            // platform handler is disconnected only when a platform view exists. The null checks
            // let a partly built control be torn down.
            if (this.timelineViewLayout != null)
            {
                this.timelineViewLayout.RemoveHandler();
                //// 905453: Scheduler background color is not applied properly when scrolling
                if (this.timelineViewLayout.Handler?.PlatformView != null)
                {
                    this.timelineViewLayout.Handler?.DisconnectHandler();
                }
            }

            if (this.timeSlotScrollView != null)
            {
                this.Remove(this.timeSlotScrollView);
                this.timeSlotScrollView.Scrolled -= this.OnTimeSlotScrollViewScrolled;
                this.timeSlotScrollView.Content = null;

                if (this.timeSlotScrollView.Handler?.PlatformView != null)
                {
                    this.timeSlotScrollView.Handler?.DisconnectHandler();
                }
            }

            if (this.timelineHeaderLayout != null)
            {
                this.timelineHeaderLayout.RemoveHandler();
                if (this.timelineHeaderLayout.Handler?.PlatformView != null)
                {
                    //// 905453: Scheduler background color is not applied properly when scrolling
                    this.timelineHeaderLayout.Handler?.DisconnectHandler();
                }
            }

            if (this.headerScrollView != null)
            {
                this.Remove(this.headerScrollView);
                this.headerScrollView.Scrolled -= this.OnHeaderScrollViewScrolled;
                this.headerScrollView.Content = null;

                if (this.headerScrollView.Handler?.PlatformView != null)
                {
                    //// 905453: Scheduler background color is not applied properly when scrolling
                    this.headerScrollView.Handler?.DisconnectHandler();
                }
            }
        }

        bool INotifySchedulerLayout.UpdateSelection(DateTime? dateTime, SchedulerAppointment? appointment, SchedulerResource? resource)
        {
            // A date-only selection is applied but reports false; true is returned only when the
            // grid accepts the appointment selection.
            if (appointment == null)
            {
                this.timelineViewLayout.UpdateSelection(dateTime);
            }
            else if (this.timelineViewLayout.UpdateAppointmentSelection(appointment, resource))
            {
                if (ResourceViewHelper.CanShowResourceView(this.SchedulerViewInfo) && resource != null)
                {
                    // When resources are shown, scrolls to both the resource row and the
                    // appointment start; otherwise scrolls horizontally only.
                    this.UpdateResourceScrollOnKeyNavigation(resource, appointment.ActualStartTime, true);
                }
                else
                {
                    this.UpdateHorizontalScrollOnKeyNavigation(appointment.ActualStartTime, true);
                }

                return true;
            }

            return false;
        }

        void INotifySchedulerLayout.UpdateViewHeader(bool isForceRepaint)
        {
            this.timelineHeaderLayout.UpdateViewHeader(isForceRepaint);

            // A forced repaint can change header sizes, so the control is remeasured and
            // rearranged.
            if (isForceRepaint)
            {
                this.UpdateLayout();
            }
        }

        void INotifySchedulerLayout.InvalidateAppointmentsDraw()
        {
            this.timelineViewLayout.InvalidateAppointmentsDraw();
        }

        void INotifySchedulerLayout.InvalidateDrawView(string propertyName)
        {
            // A change in TimeRulerHeight alters the current-time indicator, templated content and
            // time-region sizes in the grid, and the header templates. A MinimumDateTime change
            // only affects the grid templates. Both layouts are redrawn in every case.
            if (propertyName == "TimeRulerHeight")
            {
                this.timelineViewLayout.UpdateCurrentTimeIndicator();
                this.timelineViewLayout.InvalidateTemplateLayoutMeasure();
                this.timelineViewLayout.InvalidateTimeRegionViewMeasure();
                this.timelineHeaderLayout.InvalidateTemplateLayoutMeasure();
            }
            else if (propertyName == "MinimumDateTime")
            {
                this.timelineViewLayout.InvalidateTemplateLayoutMeasure();
            }

            this.timelineViewLayout.InvalidateDrawView();
            this.timelineHeaderLayout.InvalidateDrawView();
        }

        void INotifySchedulerLayout.InvalidateLayout()
        {
            // After the grid is invalidated, scroll resets to the range start, with the same
            // LTR/RTL rule as UpdateVisibleDatesChange, and to the top.
            this.timelineViewLayout.InvalidateLayout();
            var offsetX = this.SchedulerViewInfo.IsRTLLayout ? this.timeSlotScrollView!.ContentSize.Width : 0;
            this.TimeSlotScrollTo(offsetX, 0);
            this.UpdateLayout();
        }

        void INotifySchedulerLayout.UpdateTodayStyleChange()
        {
            // Header styling is refreshed only when today is a visible date; Contains matches only
            // entries stored at midnight.
            if (this.VisibleDates.Contains(DateTime.Now.Date))
            {
                this.timelineHeaderLayout?.UpdateTodayStyleChange();
            }
        }

        void INotifyTimeSlotLayout.UpdateTimeRegions()
        {
            this.timelineViewLayout.UpdateTimeRegions();
        }

        void INotifyTimeSlotLayout.UpdateScrollPosition(DateTime? displayDate, double? horizontalPosition, double? verticalPosition)
        {
            // An explicit vertical position takes priority, and the grid scrolls only if it
            // differs from the current Y; the horizontal inputs are then ignored.
            if (verticalPosition != null)
            {
                if (verticalPosition.Value != this.timeSlotScrollView!.ScrollY)
                {
                    this.TimeSlotScrollTo(this.timeSlotScrollView.ScrollX, verticalPosition.Value);
                }
            }
            else
            {
                // No horizontal scroll is applied when TimeIntervalWidth is -1, the same value
                // that makes LayoutArrangeChildren keep the full width.
                if (this.SchedulerViewInfo.TimelineView.TimeIntervalWidth == -1)
                {
                    return;
                }

                if (horizontalPosition == null)
                {
                    // Without an explicit X, the position comes from displayDate, or the first
                    // visible date, adjusted by GetMoveToDateTime. A date outside the visible
                    // range falls back to index 0.
                    displayDate = SchedulerViewHelper.GetMoveToDateTime(displayDate ?? this.VisibleDates[0], this.SchedulerViewInfo);
                    var index = this.VisibleDates.FindIndex(d => d.Date == displayDate.Value.Date);
                    index = index == -1 ? 0 : index;
                    horizontalPosition = SchedulerViewHelper.GetDateTimeHorizontalPosition(this.SchedulerViewInfo, displayDate.Value, index, this.VisibleDates.Count, this.Width);
                }

                this.TimeSlotScrollTo(horizontalPosition.Value, this.timeSlotScrollView!.ScrollY);
            }
        }

        void INotifyTimeSlotLayout.UpdateScrollOrientation()
        {
            this.SetTimeSlotScrollOrientation();
            // The grid layout is detached and set again as the content after the orientation
            // changes.
            this.timeSlotScrollView!.Content = null;
            this.timeSlotScrollView.Content = this.timelineViewLayout;
        }

        void INotifySchedulerLayout.OnKeyDown(Syncfusion.Maui.Core.Internals.KeyEventArgs e, DateTime date, bool isShiftKeyPressed, SchedulerResource? resource)
        {
            // Without Shift, the date is snapped down to the start of its slot and the next date
            // is then computed from the key. For example, 10:47 with a 30-minute interval gives
            // 647 / 30 = 21.56, truncated to 21, so 630 minutes, which is 10:30. TimelineMonth
            // keeps interval 0 and no snapping.
            if (!isShiftKeyPressed)
            {
                double interval = 0;
                if (this.SchedulerViewInfo.View != SchedulerView.TimelineMonth)
                {
                    var timeOfDay = date.TimeOfDay.TotalMinutes;
                    interval = SchedulerViewHelper.GetTimeInterval(this.SchedulerViewInfo.TimelineView);
                    var remainder = (int)(timeOfDay / interval);
                    date = date.Date.AddMinutes((remainder * interval));
                }

                this.UpdateSelectionOnKeyNavigation(e, date, interval);
            }
            else
            {
                // With Shift, the given date is validated directly, without computing a next date
                // from the key.
                this.ValidateDateOnKeyNavigation(e, SchedulerViewHelper.GetTimeInterval(this.SchedulerViewInfo.TimelineView), date);
            }
        }

        void IScrollYPosition.ScrollTo(double x, double width)
        {
            // Returns when either edge of the span lies strictly inside the header viewport; an
            // edge exactly on the viewport boundary counts as outside.
            if ((x > this.headerScrollView!.ScrollX && x < this.headerScrollView.ScrollX + this.headerScrollView.Width)
               || x + width > this.headerScrollView.ScrollX && x + width < this.headerScrollView.ScrollX + this.headerScrollView.Width)
            {
                return;
            }

            // x1 is the largest valid header offset. Content 2000 wide with a 500-wide viewport
            // gives 1500, so a request for 1700 scrolls to 1500.
            var x1 = this.headerScrollView.ContentSize.Width - this.headerScrollView.Width;
            if (x1 > x)
            {
                _ = this.headerScrollView.ScrollToAsync(x, 0, false);
            }
            else
            {
                _ = this.headerScrollView.ScrollToAsync(x1, 0, false);
            }
        }

        void ITimelineScrollTo.ScrollTo(Rect bounds)
        {
            // An axis counts as visible when either edge of the bounds lies strictly inside the
            // grid viewport on that axis. A visible axis keeps its current offset, and a hidden
            // axis scrolls to the bounds' start, capped at the maximum offset.
            var isVisibleHorizontalPosition = (bounds.Left > this.timeSlotScrollView!.ScrollX && bounds.Left < this.timeSlotScrollView.ScrollX + this.timeSlotScrollView.Width)
                || ((bounds.Left + bounds.Width) > this.timeSlotScrollView.ScrollX && (bounds.Left + bounds.Width) < (this.timeSlotScrollView.ScrollX + this.timeSlotScrollView.Width));

            var isVisibleVerticalPosition = (bounds.Top > this.timeSlotScrollView.ScrollY && bounds.Top < this.timeSlotScrollView.ScrollY + this.timeSlotScrollView.Height)
                || ((bounds.Top + bounds.Height) > this.timeSlotScrollView.ScrollY && (bounds.Top + bounds.Height) < (this.timeSlotScrollView.ScrollY + this.timeSlotScrollView.Height));

            if (isVisibleHorizontalPosition && isVisibleVerticalPosition)
            {
                return;
            }

            var maxContainerX = this.timeSlotScrollView.ContentSize.Width - this.timeSlotScrollView.Width;
            var maxContainerY = this.timeSlotScrollView.ContentSize.Height - this.timeSlotScrollView.Height;

            var xPos = isVisibleHorizontalPosition ? this.timeSlotScrollView.ScrollX : maxContainerX > bounds.Left ? bounds.Left : maxContainerX;
            var yPos = isVisibleVerticalPosition ? this.timeSlotScrollView.ScrollY : maxContainerY > bounds.Top ? bounds.Top : maxContainerY;

            //// Time slot layout has scrolled using smooth scroll. Due to this further scroll will have no effects.
            //// so avoided enabling smooth scroll.
            _ = this.timeSlotScrollView.ScrollToAsync(xPos, yPos, false);
        }

        internal override Size LayoutArrangeChildren(Rect bounds)
        {
            // The header and grid share one column; it starts at the full bounds width and may
            // shrink below.
            var timeRulerWidth = bounds.Width;
            var headerHeight = SchedulerViewHelper.GetTimelineHeaderLayoutHeight(this.SchedulerViewInfo);
            // When the bounds are shorter than the header, the grid gets zero height instead of a
            // negative one.
            var timeSlotHeight = bounds.Height > headerHeight ? bounds.Height - headerHeight : 0;
            var left = 0d;

            // When the grid wants less width than is available and the interval width is fixed,
            // the column shrinks to that width. In RTL it is pushed to the right: bounds 800 wide
            // with a desired width of 600 give left 200. With TimeIntervalWidth -1 the width stays
            // full, so left stays 0.
            if (this.timelineViewLayout.DesiredSize.Width > 0 && this.timelineViewLayout.DesiredSize.Width < timeRulerWidth)
            {
                if (this.SchedulerViewInfo.TimelineView.TimeIntervalWidth != -1)
                {
                    timeRulerWidth = this.timelineViewLayout.DesiredSize.Width;
                }

                if (this.SchedulerViewInfo.IsRTLLayout)
                {
                    left = bounds.Width - timeRulerWidth;
                }
            }

            foreach (var child in this.Children)
            {
                if (child == this.headerScrollView)
                {
                    child.Arrange(new Rect(left, 0, timeRulerWidth, headerHeight));
                }
                else if (child == this.timeSlotScrollView)
                {
                    child.Arrange(new Rect(left, headerHeight, timeRulerWidth, timeSlotHeight));
                }
            }

            return bounds.Size;
        }

        internal override Size LayoutMeasure(double widthConstraint, double heightConstraint)
        {
            // Infinite constraints become 0, so the control never reports an infinite size.
            var width = double.IsFinite(widthConstraint) ? widthConstraint : 0;
            var height = double.IsFinite(heightConstraint) ? heightConstraint : 0;
            var headerHeight = SchedulerViewHelper.GetTimelineHeaderLayoutHeight(this.SchedulerViewInfo);
            var timeSlotHeight = height > headerHeight ? height - headerHeight : 0;

            if (ResourceViewHelper.CanShowResourceView(this.SchedulerViewInfo))
            {
                //// While resizing, need to update resourceHeightInfo because resourceHeightInfo keys will get cleared
                if (this.SchedulerViewInfo.ResourceHeightInfo == null || this.SchedulerViewInfo.ResourceHeightInfo.Count == 0)
                {
                    ResourceViewHelper.UpdateResourceHeightsInfo(
                        this.SchedulerViewInfo,
                        this.SchedulerViewInfo.ResourceAppointmentsCountInfo,
                        timeSlotHeight);
                }

                // The grid is remeasured only when the viewport height has really changed, and the
                // cache is updated afterwards.
                if (this.timeSlotViewPortHeight != timeSlotHeight)
                {
                    this.timelineViewLayout.InvalidateLayoutMeasure();
                    this.timeSlotViewPortHeight = timeSlotHeight;
                }
            }

            // Both layouts get the grid's viewport size, the header included, before the scroll
            // views are measured.
            this.timelineViewLayout.UpdateViewPortSize(new Size(width, timeSlotHeight));
            this.timelineHeaderLayout.UpdateViewPortSize(new Size(width, timeSlotHeight));

            foreach (var child in this.Children)
            {
                if (child == this.headerScrollView)
                {
                    child.Measure(width, headerHeight);
                }
                else if (child == this.timeSlotScrollView)
                {
                    child.Measure(width, timeSlotHeight);
                }
            }

            if (this.SchedulerViewInfo.View != SchedulerView.TimelineMonth)
            {
                // The sticky header is realigned to the grid's current X after every measure,
                // except in TimelineMonth.
                this.timelineHeaderLayout.UpdateStickyHeader(this.timeSlotScrollView!.ScrollX, width);
            }

            return new Size(width, height);
        }

        protected override Microsoft.Maui.Layouts.ILayoutManager CreateLayoutManager()
        {
            return new SchedulerLayoutManager(this);
        }

        private void OnTimeSlotScrollViewScrolled(object? sender, ScrolledEventArgs e)
        {
            // The inequality checks in both Scrolled handlers stop the two views from echoing each
            // other's scroll forever.
            if (this.headerScrollView!.ScrollX != e.ScrollX)
            {
                this.HeaderScrollTo(e.ScrollX, 0);
            }

            if (this.timeSlotScrollView!.Orientation == ScrollOrientation.Both)
            {
                // The Y offset is reported only when the grid scrolls vertically, that is, when
                // resources are shown.
                this.SchedulerViewInfo.UpdateResourceScrollChange(e.ScrollY);
            }
        }

        private void OnHeaderScrollViewScrolled(object? sender, ScrolledEventArgs e)
        {
            // The sticky header follows the header's own scroll before the grid is brought to the
            // same X.
            this.UpdateStickyHeader(e.ScrollX);
            if (this.timeSlotScrollView!.ScrollX != e.ScrollX)
            {
                this.TimeSlotScrollTo(e.ScrollX, this.timeSlotScrollView.ScrollY);
            }
        }

        private void SetTimeSlotScrollOrientation()
        {
            // Vertical scrolling is enabled only when the resource view is shown.
            this.timeSlotScrollView!.Orientation = ResourceViewHelper.CanShowResourceView(this.SchedulerViewInfo) ? ScrollOrientation.Both : ScrollOrientation.Horizontal;
        }

        private void UpdateLayout()
        {
            // Skipped until the control has a real size; the next platform layout pass covers that
            // case.
            if (this.Width <= 0 || this.Height <= 0)
            {
                return;
            }

            var headerHeight = SchedulerViewHelper.GetTimelineHeaderLayoutHeight(this.SchedulerViewInfo);
            var viewHeight = this.Height > headerHeight ? this.Height - headerHeight : 0;

            ((IView)this.headerScrollView!).InvalidateMeasure();

            ((IView)this.headerScrollView.Content).InvalidateMeasure();
            SchedulerViewHelper.InvalidateMeasure(this.timelineViewLayout, this.timelineViewLayout.Width, viewHeight);
            SchedulerViewHelper.InvalidateMeasure(this.timelineHeaderLayout, this.timelineHeaderLayout.Width, headerHeight);

            this.LayoutMeasure(this.Width, this.Height);
            this.timelineViewLayout.InvalidateTimeSlotDraw();

            this.LayoutArrangeChildren(new Rect(0, 0, this.Width, this.Height));
        }

        private void UpdateAutoRowHeightLayout()
        {
            // Same pass as UpdateLayout, but without the size check or the header content
            // invalidation, and with the header layout invalidated with the grid height.
            var headerHeight = SchedulerViewHelper.GetTimelineHeaderLayoutHeight(this.SchedulerViewInfo);
            var viewHeight = this.Height > headerHeight ? this.Height - headerHeight : 0;
            ((IView)this.headerScrollView!).InvalidateMeasure();
            SchedulerViewHelper.InvalidateMeasure(this.timelineViewLayout, this.timelineViewLayout.Width, viewHeight);
            SchedulerViewHelper.InvalidateMeasure(this.timelineHeaderLayout, this.timelineHeaderLayout.Width, viewHeight);
            this.LayoutMeasure(this.Width, this.Height);
            this.timelineViewLayout.InvalidateTimeSlotDraw();

            this.LayoutArrangeChildren(new Rect(0, 0, this.Width, this.Height));
        }

        private void TimeSlotScrollTo(double x, double y)
        {
            // Every grid scroll in this class goes through this non-animated call.
            _ = this.timeSlotScrollView!.ScrollToAsync(x, y, false);
        }

        private void HeaderScrollTo(double x, double y)
        {
            _ = this.headerScrollView!.ScrollToAsync(x, y, false);
            // The sticky header is updated with the requested X right away instead of waiting for
            // the header's Scrolled event.
            this.UpdateStickyHeader(x);
        }

        private void UpdateStickyHeader(double xPosition)
        {
            if (this.SchedulerViewInfo.View == SchedulerView.TimelineMonth)
            {
                return;
            }

            // Clamps X to the range 0 to the grid's desired width minus the control width. With a
            // desired width of 3000 and Width 800, X 2500 becomes 2200.
            if (xPosition < 0)
            {
                xPosition = 0;
            }
            else if (xPosition + this.Width > this.timelineViewLayout.DesiredSize.Width)
            {
                xPosition = this.timelineViewLayout.DesiredSize.Width - this.Width;
            }

            this.timelineHeaderLayout.UpdateStickyHeader(xPosition, this.Width);
        }

        private void UpdateSelectionOnKeyNavigation(Syncfusion.Maui.Core.Internals.KeyEventArgs e, DateTime date, double interval, SchedulerResource? resource = null)
        {
            // Computes the date the pressed key moves to from the current date and slot interval,
            // then validates it, which may recurse again.
            var newDate = KeyNavigationHelper.GetTimelineKeyNavigationDate(this.SchedulerViewInfo, e, date, interval);
            this.ValidateDateOnKeyNavigation(e, interval, newDate, resource);
        }

        private void ValidateDateOnKeyNavigation(Syncfusion.Maui.Core.Internals.KeyEventArgs e, double interval, DateTime? newDate, SchedulerResource? resource = null)
        {
            // A null date means the key gives no move.
            if (newDate == null)
            {
                return;
            }

            SchedulerResource? newResource = null;
            // Resources are considered only when a resource is passed or one is already selected;
            // the selected id is looked up among the scheduler's resources.
            if (ResourceViewHelper.CanShowResourceView(this.SchedulerViewInfo) && (resource != null || this.SchedulerViewInfo.ResourceView.SelectedResourceId != null))
            {
                resource = resource != null ? resource :
                    this.SchedulerViewInfo.SchedulerResources.FirstOrDefault(r => r.Id.Equals(this.SchedulerViewInfo.ResourceView.SelectedResourceId));

                if (e.Key == Syncfusion.Maui.Core.Internals.KeyboardKey.Up || e.Key == Syncfusion.Maui.Core.Internals.KeyboardKey.Down)
                {
                    // Up and Down move between resource rows and keep the date. An unknown
                    // resource has index -1, so Down picks the first row and Up stops.
                    var resourceIndex = (resource != null) ? this.SchedulerViewInfo.SchedulerResources.IndexOf(resource) : -1;
                    if (e.Key == Syncfusion.Maui.Core.Internals.KeyboardKey.Up)
                    {
                        newResource = resourceIndex > 0 ? this.SchedulerViewInfo.SchedulerResources[resourceIndex - 1] : null;
                    }
                    else
                    {
                        newResource = resourceIndex < this.SchedulerViewInfo.SchedulerResources.Count - 1 ?
                            this.SchedulerViewInfo.SchedulerResources[resourceIndex + 1] : null;
                    }

                    // At the first or last row there is no neighbour, so the key is ignored.
                    if (newResource == null)
                    {
                        return;
                    }
                }
                else
                {
                    newResource = resource;
                }
            }

            // Non-working days are skipped by recursing from that date. The test searches the
            // NonWorkingDays value's text for the day's name.
            if (((this.SchedulerViewInfo.View == SchedulerView.TimelineWorkWeek ||
                (this.SchedulerViewInfo.View == SchedulerView.TimelineMonth && this.SchedulerViewInfo.TimelineView.HideNonWorkingDays)) &&
                this.SchedulerViewInfo.TimelineView.NonWorkingDays.ToString().Contains(newDate.Value.DayOfWeek.ToString())))
            {
                this.UpdateSelectionOnKeyNavigation(e, newDate.Value, interval);
            }
            else if (!this.VisibleDates.Contains(newDate.Value.Date))
            {
                // A date outside the visible range asks the view info to move to the range that
                // contains it.
                this.SchedulerViewInfo.SwipeOnKeyNavigation(e, newDate.Value);
            }
            else if (!SelectionHelper.CanSelectTimeSlot(
                newDate.Value,
                this.disabledDates,
                this.SchedulerViewInfo.MinimumDateTime,
                this.SchedulerViewInfo.MaximumDateTime,
                this.SchedulerViewInfo.View,
                this.SchedulerViewInfo.TimelineView))
            {
                // A disabled date is stepped over by recursing. A date rejected for any other
                // reason, such as lying outside the minimum or maximum date, stops navigation.
                if (this.disabledDates != null && this.disabledDates.Contains(newDate.Value.Date))
                {
                    this.UpdateSelectionOnKeyNavigation(e, newDate.Value, interval);
                }
                else
                {
                    return;
                }
            }
            else if (TimeRegionHelper.IsInteractionWithinTimeRegion(this.timelineViewLayout.GetVisibleTimeRegions(), newDate.Value, newDate.Value.AddMinutes(interval), newResource)
                || newDate.Value.TimeOfDay >= TimeSpan.FromHours(this.SchedulerViewInfo.TimelineView.EndHour)
                || newDate.Value.TimeOfDay < TimeSpan.FromHours(this.SchedulerViewInfo.TimelineView.StartHour))
            {
                this.UpdateSelectionOnKeyNavigation(e, newDate.Value, interval, newResource);
            }
            else
            {
                // Marks the key as handled, raises the cell interaction event and selects the
                // slot, then scrolls so the slot, and the resource row if any, is in view.
                e.Handled = true;
                this.SchedulerViewInfo.TriggerSchedulerInteractionEvent(false, 0, newDate, SchedulerElement.SchedulerCell,
                    null, false, newResource, true);
                ((INotifySchedulerLayout)this).UpdateSelection(newDate.Value, null, null);

                if (ResourceViewHelper.CanShowResourceView(this.SchedulerViewInfo) && newResource != null)
                {
                    this.UpdateResourceScrollOnKeyNavigation(newResource, newDate.Value);
                }
                else if (e.Key == Syncfusion.Maui.Core.Internals.KeyboardKey.Left || e.Key == Syncfusion.Maui.Core.Internals.KeyboardKey.Right)
                {
                    // Without a resource, only Left and Right scroll the grid.
                    this.UpdateHorizontalScrollOnKeyNavigation(newDate.Value);
                }
            }
        }

        private void UpdateResourceScrollOnKeyNavigation(SchedulerResource resource, DateTime date, bool callFromSelectAppointment = false)
        {
            double height = 0;
            double offsetY = 0;
            // offsetY adds the heights of the rows before the target row, in the map's order. With
            // heights 100, 120 and 80, the third row gives offsetY 220 and height 80.
            foreach (var entry in this.SchedulerViewInfo.ResourceHeightInfo!)
            {
                if (entry.Key.Equals(resource.Id))
                {
                    height = entry.Value;
                    break;
                }

                offsetY += entry.Value;
            }

            var offsetX = this.GetHorizontalScrollOffsetOnKeyNavigation(date, callFromSelectAppointment);
            // -1 from the horizontal helper means the date is already visible, so the current X is
            // kept.
            offsetX = offsetX < 0 ? this.timeSlotScrollView!.ScrollX : offsetX;
            // If the row's bottom is below the viewport, the bottom is aligned. With ScrollY 0,
            // frame height 250 and a row ending at 300, offsetY becomes 50, capped at the maximum
            // Y.
            if (this.timeSlotScrollView!.ScrollY + this.timeSlotScrollView.Frame.Height < offsetY + height)
            {
                offsetY = (offsetY + height) - this.timeSlotScrollView.Frame.Height;
                offsetY = offsetY > this.timeSlotScrollView.ContentSize.Height - this.timeSlotScrollView.Frame.Height ?
                    this.timeSlotScrollView.ContentSize.Height - this.timeSlotScrollView.Frame.Height : offsetY;

                this.TimeSlotScrollTo(offsetX, offsetY);
            }
            else if (this.timeSlotScrollView.ScrollY > offsetY)
            {
                // If the row's top is above the viewport, the top is aligned; otherwise only X
                // changes, when needed.
                this.TimeSlotScrollTo(offsetX, offsetY);
            }
            else if (offsetX != this.timeSlotScrollView.ScrollX)
            {
                this.TimeSlotScrollTo(offsetX, this.timeSlotScrollView.ScrollY);
            }
        }

        private void UpdateHorizontalScrollOnKeyNavigation(DateTime date, bool callFromSelectAppointment = false)
        {
            // A negative offset means the slot is already visible, so nothing scrolls.
            var offsetX = this.GetHorizontalScrollOffsetOnKeyNavigation(date, callFromSelectAppointment);
            if (offsetX >= 0)
            {
                this.TimeSlotScrollTo(offsetX, this.timeSlotScrollView!.ScrollY);
            }
        }

        private double GetHorizontalScrollOffsetOnKeyNavigation(DateTime date, bool callFromSelectAppointment = false)
        {
            var timeSlotWidth = SchedulerViewHelper.GetTimeIntervalSize(
                this.SchedulerViewInfo.TimelineView.TimeIntervalWidth,
                this.SchedulerViewInfo.View,
                this.timelineViewLayout.Width,
                this.VisibleDates.Count * this.timeSlotCount);

            // The slot's content X is index * timeSlotWidth in TimelineMonth. In other views it is
            // the date's slot block plus the whole slots elapsed since StartHour. With width 50,
            // 10 slots per day, index 2, StartHour 8, a 60-minute interval and 10:30, that is 10 *
            // 2 * 50 + 2 * 50 = 1100.
            var index = this.VisibleDates.FindIndex(d => d.Date == date.Date);
            double horizontalPosition;
            if (this.SchedulerViewInfo.View == SchedulerView.TimelineMonth)
            {
                horizontalPosition = index * timeSlotWidth;
            }
            else
            {
                var timeElapsed = Math.Max(0, date.TimeOfDay.TotalMinutes - TimeSpan.FromHours(this.SchedulerViewInfo.TimelineView.StartHour).TotalMinutes);
                var remainder = (int)(timeElapsed / SchedulerViewHelper.GetTimeInterval(this.SchedulerViewInfo.TimelineView));
                horizontalPosition = (this.timeSlotCount * index * timeSlotWidth) + (remainder * timeSlotWidth);
            }

            // In RTL the position is mirrored, so it names the slot's left edge as drawn from the
            // right.
            horizontalPosition = this.SchedulerViewInfo.IsRTLLayout ? this.timelineViewLayout.Width - horizontalPosition - timeSlotWidth : horizontalPosition;
            // If the slot's right edge is past the viewport, keys scroll until that edge is
            // aligned: with ScrollX 0 and frame 400, 1150 - 400 = 750. Appointment selection
            // instead puts the slot at the left edge. Both are capped at the maximum offset.
            if (this.timeSlotScrollView!.ScrollX + this.timeSlotScrollView.Frame.Width < horizontalPosition + timeSlotWidth)
            {
                horizontalPosition = callFromSelectAppointment ? horizontalPosition :
                    horizontalPosition + timeSlotWidth - this.timeSlotScrollView.Frame.Width;

                return horizontalPosition > this.timeSlotScrollView.ContentSize.Width - this.timeSlotScrollView.Frame.Width ?
                    (this.timeSlotScrollView.ContentSize.Width - this.timeSlotScrollView.Frame.Width) : horizontalPosition;
            }
            else if (this.timeSlotScrollView.ScrollX > horizontalPosition)
            {
                return horizontalPosition;
            }

            // -1 means the slot already lies within the visible range.
            return -1;
        }

        private SchedulerResource? GetDraggingResource(Point point)
        {
            SchedulerResource? draggingResource = null;
            // Without a resource view or its height data, no resource is returned.
            if (this.SchedulerViewInfo != null && ResourceViewHelper.CanShowResourceView(this.SchedulerViewInfo) &&
                this.SchedulerViewInfo.ResourceHeightInfo != null && this.SchedulerViewInfo.SchedulerResources != null)
            {
                double height = 0;
                // Adds the row heights in map order until they reach point.Y. With heights 100 and
                // 120, a Y of 150 falls in the second row.
                foreach (var resource in this.SchedulerViewInfo.ResourceHeightInfo)
                {
                    height += resource.Value;
                    if (height >= point.Y)
                    {
                        draggingResource = this.SchedulerViewInfo.SchedulerResources.FirstOrDefault(x => x.Id.Equals(resource.Key));
                        break;
                    }
                }
            }

            return draggingResource;
        }
    }
}
