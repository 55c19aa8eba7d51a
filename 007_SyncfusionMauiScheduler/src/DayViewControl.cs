/*
 * Builds a scheduler view for one or more days out of a vertically scrolling time-slot layout
 * inside a grid, an all-day appointments strip, an optional day header and a one-pixel border
 * line. The constructor splits the incoming appointments into an all-day list and a timed list,
 * creates the children and wires up scroll and gesture listening. Later change notices from the
 * scheduler are passed on to the header, the all-day strip and the time-slot layout. The measure
 * pass works out the all-day strip height and the viewport height, and the arrange pass uses them
 * to stack header, strip, border and grid. Taps, key navigation and drag auto-scroll are turned
 * from screen positions into dates, using the scroll view's offsets and moving them when needed.
 */
namespace Syncfusion.Maui.Scheduler
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;     
    using Microsoft.Maui;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Controls.Shapes;
    using Microsoft.Maui.Graphics;
    using Microsoft.Maui.Layouts;
    using Syncfusion.Maui.Core;
    using Syncfusion.Maui.Core.Internals;
    using Syncfusion.Maui.Graphics.Internals;

    /// <summary>
    /// Represents a day view control in the scheduler.
    /// </summary>
    internal class DayViewControl : SchedulerLayout, INotifySchedulerLayout, ISchedulerView, INotifyTimeSlotLayout, ITapGestureListener, IGestureListener, IDoubleTapGestureListener, ILongPressGestureListener, IDaysViewInteraction, IScrollYPosition
    {
        #region Fields

        /// <summary>
        /// Scroll host whose content is the time-slot layout; its Scrolled event pushes the offsets
        /// to both the time-slot and all-day layouts.
        /// </summary>
        private ScrollViewExt? scrollView;

        /// <summary>
        /// Container for the scroll view; the arrange pass places it below the all-day strip and
        /// gives it the rest of the height.
        /// </summary>
        private SchedulerGrid? grid;

        /// <summary>
        /// Stays null while the resolved header height is zero; CreateViewHeader sets it and
        /// RemoveViewHeaderHandler clears it.
        /// </summary>
        private DayHeaderView? viewHeader;

        /// <summary>
        /// Time-slot layout; it holds the same list instance as the appointments field, so
        /// refilling that list changes what this layout sees.
        /// </summary>
        private DayViewLayout dayViewLayout;

        /// <summary>
        /// Created once in the constructor through AddAllDayAppointmentsLayoutAndViewHeader; other
        /// members still null-check it.
        /// </summary>
        private AllDayAppointmentsLayout? allDayAppointmentsLayout;

        /// <summary>
        /// One-pixel horizontal line that the arrange pass puts over the last pixel row of the
        /// all-day strip.
        /// </summary>
        private Microsoft.Maui.Controls.Shapes.Line dayViewTopBorder;

        /// <summary>
        /// Unfiltered appointment list from the caller; when it is null, both derived lists stay
        /// empty.
        /// </summary>
        private List<SchedulerAppointment>? visibleAppointments;

        /// <summary>
        /// Timed appointments that are not all-day, are shorter than 24 hours and are not spanned;
        /// this instance is shared with the time-slot layout.
        /// </summary>
        private List<SchedulerAppointment> appointments;

        /// <summary>
        /// All-day, spanned or 24-hour-or-longer appointments that are shown in the all-day strip
        /// rather than in the time slots.
        /// </summary>
        private List<SchedulerAppointment> allDayAppointments;

        /// <summary>
        /// Set on every LayoutMeasure and then read by the arrange pass, by tap hit testing, by
        /// drag auto-scroll and by GetAllDayLayoutHeight.
        /// </summary>
        private double allDayLayoutHeight;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value that indicates the visible dates of the view.
        /// </summary>
        public List<DateTime> VisibleDates { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates the disabled dates of the view.
        /// </summary>
        public List<DateTime> DisabledDates { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates the view information of the view.
        /// </summary>
        public ISchedulerViewInfo SchedulerViewInfo { get; set; }

        /// <summary>
        /// Gets a value indicating whether the double-tap gesture should fail when a single tap gesture is recognized.
        /// </summary>
        bool IGestureListener.IsRequiredSingleTapGestureRecognizerToFail
        {
            // Returning false means a double tap does not have to wait for the single-tap
            // recognizer to fail first.
            get { return false; }
        }


        #endregion


        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DayViewControl"/> class.
        /// </summary>
        /// <param name="viewInfo">The scheduler view information.</param>
        /// <param name="visibleDates">The visible dates.</param>
        /// <param name="disabledDates">The disabled dates.</param>
        /// <param name="visibleAppointments">The visible appointments.</param>
        /// <param name="currentTimeDateTime">The current time.</param>
        internal DayViewControl(ISchedulerViewInfo viewInfo, List<DateTime> visibleDates, List<DateTime> disabledDates, List<SchedulerAppointment> visibleAppointments, DateTime? currentTimeDateTime)
        {
            // The control itself always lays out left to right; right-to-left placement is
            // computed from IsRTLLayout in the arrange pass and the hit tests.
            this.FlowDirection = Microsoft.Maui.FlowDirection.LeftToRight;


            this.visibleAppointments = visibleAppointments;

            this.VisibleDates = visibleDates;

            this.DisabledDates = disabledDates;

            this.SchedulerViewInfo = viewInfo;

            // Both lists have to exist before UpdateViewAppointments runs, because it clears them
            // before refilling.
            appointments = new List<SchedulerAppointment>();

            allDayAppointments = new List<SchedulerAppointment>();

            // The appointments are split before any child is built, so the time-slot layout below
            // receives the already filled timed list.
            this.UpdateViewAppointments();

            float timeRulerWidth = (float)SchedulerViewInfo.DaysView!.TimeRulerWidth;

            // The scroll view is created before SetTimeSlotScrollOrientation, which dereferences
            // it without a check.
            scrollView = new ScrollViewExt { };

            this.SetTimeSlotScrollOrientation();

            if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.SchedulerViewInfo))
            { }

            // The arrange pass matches children by reference, so the order in which they are added
            // does not decide their positions.
            this.AddAllDayAppointmentsLayoutAndViewHeader();

            dayViewTopBorder = new Microsoft.Maui.Controls.Shapes.Line() { StrokeThickness = 1, Stroke = this.SchedulerViewInfo.CellBorderBrush };
            dayViewTopBorder.HeightRequest = 1;
            this.Add(dayViewTopBorder);

            // The same appointments list instance is handed over here, and this control is passed
            // twice to act as two callback targets.
            dayViewLayout = new DayViewLayout(this.SchedulerViewInfo, visibleDates!, this.DisabledDates!, appointments, currentTimeDateTime, this, this);

            grid = new SchedulerGrid();

            grid.Add(scrollView);
            this.Add(grid);

            // Each scroll movement is relayed through OnScrollViewScrolled so that the all-day
            // strip and the view info follow the time slots.
            scrollView.Scrolled += this.OnScrollViewScrolled;

            scrollView.Content = dayViewLayout;

            // Registers this control for the tap, double-tap and long-press callbacks it
            // implements.
            this.AddGestureListener(this);
        }

        #endregion

        /// <summary>
        /// Updates the disabled dates change.
        /// </summary>
        /// <param name="disabledDates">The disabled dates.</param>
        public void UpdateDisabledDatesChange(List<DateTime> disabledDates)
        {
            // The new dates are stored and then sent to every child, so the header, slots and
            // all-day strip grey out the same days; the header may be absent.
            this.DisabledDates = disabledDates;
            viewHeader?.UpdateDisabledDatesChange(disabledDates);
            dayViewLayout.UpdateDisabledDatesChange(disabledDates);
            allDayAppointmentsLayout?.UpdateDisabledDatesChange(disabledDates);
        }

        #region INotifySchedulerLayout

        /// <inheritdoc/>
        void INotifySchedulerLayout.UpdateLayoutInteraction(bool isEnabled)
        {
            // This control's IsEnabled gets the inverted flag, while the time-slot layout gets the
            // flag as passed.
            this.IsEnabled = !isEnabled;
            dayViewLayout.UpdateLayoutInteraction(isEnabled);
        }

        /// <inheritdoc/>
        void INotifySchedulerLayout.UpdateTodayTimer()
        {
            // Each timer tick refreshes the header and moves the current-time line in the slot
            // layout.
            viewHeader?.UpdateTodayTimer();
            dayViewLayout.UpdateCurrentTimeIndicator();
        }

        /// <inheritdoc/>
        void INotifySchedulerLayout.OnKeyDown(KeyEventArgs args, DateTime dateTime, bool isMonthView, SchedulerResource? schedulerResource)
        {
            if (!isMonthView)
            {
                // Snaps the time down to the start of its slot. Example: 10:47 with a 30-minute
                // interval gives 647 / 30 = 21.56, truncated to 21, so 630 minutes, which is
                // 10:30.
                double totalMinutes = dateTime.TimeOfDay.TotalMinutes;
                double totalTimeInterval = SchedulerViewHelper.GetTimeInterval(this.SchedulerViewInfo.DaysView!);
                int timeSlotCellCount = (int)(totalMinutes / totalTimeInterval);
                dateTime = dateTime.Date.AddMinutes(timeSlotCellCount * totalTimeInterval);
                // The resource comes from the selected resource id; an index below zero (not
                // found) gives a null resource.
                var index = ResourceViewHelper.GetResourceIndex(this.SchedulerViewInfo.SchedulerResources, this.SchedulerViewInfo.ResourceView!.SelectedResourceId);
                schedulerResource = index < 0 ? null : this.SchedulerViewInfo.SchedulerResources?[index];
                this.UpdateSelectionOnKeyNavigation(args, dateTime, totalTimeInterval, schedulerResource);
            }
            else
            {
                // Month view skips the snapping and the next-date lookup and validates the given
                // date directly.
                this.ValidateDateOnKeyNavigation(args, SchedulerViewHelper.GetTimeInterval(this.SchedulerViewInfo.DaysView!), dateTime, schedulerResource);
            }
        }

        /// <inheritdoc/>
        public void UpdateVisibleDatesChange(List<DateTime> visibleDates, bool isHeaderUpdateRequired = false)
        {
            // Only the same list reference returns early; a different list with equal contents
            // still runs the full update.
            if (this.VisibleDates == visibleDates)
            {
                return;
            }

            // A change in the number of dates changes column widths, so a new measure is only
            // requested when the count differs.
            bool isMeasureInvalidationRequired = !(this.VisibleDates.Count == visibleDates.Count);

            this.VisibleDates = visibleDates;

            viewHeader?.UpdateVisibleDates(visibleDates);
            dayViewLayout.UpdateVisibleDatesChange(visibleDates, isHeaderUpdateRequired);
            allDayAppointmentsLayout?.UpdateVisibleDatesChange(visibleDates);

            if (isMeasureInvalidationRequired)
            {
                SchedulerViewHelper.InvalidateMeasure(this);
            }

            if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.SchedulerViewInfo))
            { }
        }

        /// <inheritdoc/>
        void INotifyTimeSlotLayout.UpdateCurrentTimeIndicator()
        {
            dayViewLayout.UpdateCurrentTimeIndicator();
        }

        /// <inheritdoc/>
        void INotifyTimeSlotLayout.UpdateTimeSlotCount(bool isRefreshAppointments)
        {
            // After the slot count changes, the scroll is reset to the top, and the layout and
            // scroll view are measured again with the current size so the new content height
            // applies at once.
            dayViewLayout.UpdateTimeSlotCount();

            scrollView!.ScrollToAsync(0, 0, false);

            dayViewLayout.Measure(this.Width, this.Height);
            scrollView.Measure(this.Width, this.Height);
        }

        /// <inheritdoc/>
        void INotifyTimeSlotLayout.UpdateTimeRegions()
        {
            dayViewLayout.UpdateTimeRegions();
        }

        /// <inheritdoc/>
        void INotifySchedulerLayout.UpdateSelection(Point position, bool isHandled, int tapCount, bool isAllDayLayout)
        {
            // Hits flagged as all-day go through this control's own header and strip hit testing;
            // all other hits go to the time-slot layout.
            if (isAllDayLayout)
            {
                this.OnInteractionEvent(position, isHandled, tapCount);
            }
            else
            {
                dayViewLayout.OnInteractionEvent(position, isHandled, tapCount);
            }
        }

        /// <inheritdoc/>
        public void UpdateVisibleAppointments(List<SchedulerAppointment> visibleAppointments, bool isHeaderUpdateRequired = false)
        {
            this.visibleAppointments = visibleAppointments;

            // The old all-day count is taken before UpdateViewAppointments clears the list, so a
            // move from some to none still triggers a new measure to collapse the strip.
            var alldayAppCount = allDayAppointments.Count;

            this.UpdateViewAppointments();

            allDayAppointmentsLayout?.UpdateVisibleAppointments(allDayAppointments);

            // A new measure is skipped only when there were no all-day appointments before and
            // there are none now. Example: 2 to 0 measures again, 0 to 0 does not.
            if (allDayAppointments.Count > 0 || alldayAppCount > 0)
            {
                SchedulerViewHelper.InvalidateMeasure(this);
            }

            // The list passed here is the same instance the time-slot layout already holds,
            // refilled just above.
            dayViewLayout.UpdateVisibleAppointments(appointments);
        }

        /// <inheritdoc/>
        bool INotifySchedulerLayout.UpdateSelection(DateTime? selectedDate, SchedulerAppointment? selectedAppointment, SchedulerResource? schedulerResource)
        {
            // Without an appointment, the date selects a time slot (null clears the slot
            // selection), any all-day selection is dropped, and the method returns false.
            if (selectedAppointment == null)
            {
                dayViewLayout.UpdateSelection(selectedDate);

                ((IDaysViewInteraction)this).ClearAllDayAppointmentSelection();

                return false;
            }

            // All-day and spanned appointments are selected in the strip, after the time-slot
            // selection is cleared; the result is false when no strip exists.
            if (selectedAppointment.IsAllDay || selectedAppointment.IsSpanned)
            {
                ((IDaysViewInteraction)this).ClearTimeSlotSelection();

                if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.SchedulerViewInfo))
                { }

                return allDayAppointmentsLayout?.UpdateAppointmentSelection(selectedAppointment) ?? false;
            }
            else
            {
                ((IDaysViewInteraction)this).ClearAllDayAppointmentSelection();
                // When the timed appointment is selected, the slots scroll to its start; the true
                // flag makes a slot below the viewport be aligned to the top rather than the
                // bottom.
                bool selected = dayViewLayout.UpdateAppointmentSelection(selectedAppointment, schedulerResource);

                if (selected)
                {
                    this.UpdateScrollOnKeyNavigation(selectedAppointment!.ActualStartTime, SchedulerViewHelper.GetTimeInterval(this.SchedulerViewInfo.DaysView), true);
                    return true;
                }

                return false;
            }
        }

        /// <inheritdoc/>
        void IDaysViewInteraction.ExpandAndCollapseAllDay()
        {
            if (allDayAppointmentsLayout == null)
            {
                return;
            }

            // Toggles on the strip's current state; both directions run named animations that
            // AllDayAnimationIsRunning looks up.
            if (allDayAppointmentsLayout.IsExpaned())
            {
                this.CollapseAllDayLayout();
            }
            else
            {
                this.ExpandAllDayLayout();
            }
        }

        /// <inheritdoc/>
        bool IDaysViewInteraction.AllDayAnimationIsRunning()
        {
            if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.SchedulerViewInfo))
            { }

            if (allDayAppointmentsLayout == null)
            {
                return false;
            }

            // These names must match the names passed to Commit in ExpandAllDayLayout and
            // CollapseAllDayLayout.
            return this.AnimationIsRunning("AllDayExpand") || this.AnimationIsRunning("AllDayCollapsed");
        }

        /// <inheritdoc/>
        public void OnTap(TapEventArgs args)
        {
            // Taps and double taps are reported as handled with their tap count; a long press
            // passes isHandled as false and the default count of 1, which is the case that turns
            // on all-day appointment dragging.
            this.OnInteractionEvent(args.TapPoint, true, args.TapCount);
        }

        /// <inheritdoc/>
        public void OnDoubleTap(TapEventArgs args)
        {
            this.OnInteractionEvent(args.TapPoint, true, args.TapCount);
        }

        /// <inheritdoc/>
        public void OnLongPress(LongPressEventArgs args)
        {
            this.OnInteractionEvent(args.TouchPoint, false);
        }

        /// <inheritdoc/>
        void IDaysViewInteraction.ClearAllDayAppointmentSelection()
        {
            allDayAppointmentsLayout?.ClearAppointmentSelection();
        }

        /// <inheritdoc/>
        void IDaysViewInteraction.ClearTimeSlotSelection()
        {
            // A null date clears the time-slot selection.
            dayViewLayout.UpdateSelection(null);
        }

        /// <inheritdoc/>
        void INotifySchedulerLayout.UpdateViewHeader(bool isMeasureInvalidationRequired)
        {
            // When a new measure is asked for, the header is added or removed to match its
            // resolved height, the strip is told about the height, and the control is measured
            // again; otherwise an existing header is only redrawn.
            if (isMeasureInvalidationRequired)
            {
                if (SchedulerViewHelper.GetViewHeaderHeight(this.SchedulerViewInfo.View, this.SchedulerViewInfo.DaysView!.ViewHeaderSettings.Height) == 0)
                {
                    if (viewHeader != null)
                    {
                        this.RemoveViewHeaderHandler();
                    }
                }
                else if (SchedulerViewHelper.GetViewHeaderHeight(this.SchedulerViewInfo.View, this.SchedulerViewInfo.DaysView.ViewHeaderSettings.Height) != 0)
                {
                    this.CreateViewHeader();
                }

                // The strip's height depends on the header height, as LayoutMeasure passes the
                // header height into GetAllDayLayoutHeight.
                allDayAppointmentsLayout?.UpdateViewHeaderHeight();

                SchedulerViewHelper.InvalidateMeasure(this);
            }
            else if (SchedulerViewHelper.GetViewHeaderHeight(this.SchedulerViewInfo.View, this.SchedulerViewInfo.DaysView!.ViewHeaderSettings.Height) != 0)
            {
                viewHeader?.InvalidateDrawable();
            }
        }

        /// <inheritdoc/>
        void INotifySchedulerLayout.InvalidateAppointmentsDraw()
        {
            allDayAppointmentsLayout?.InvalidateAllDayAppointmentsDraw();
            dayViewLayout.InvalidateAppointmentsDraw();
        }

        /// <inheritdoc/>
        void INotifySchedulerLayout.InvalidateDrawView(string propertyName)
        {
            // Some properties need extra work first; every property name ends with the header and
            // the time-slot layout being redrawn.
            if (propertyName == "CellBorderBrush")
            {
                dayViewTopBorder!.Stroke = this.SchedulerViewInfo.CellBorderBrush;
            }
            else if (propertyName == "TimeRulerWidth")
            {
                // A new time ruler width moves the slot columns, so the time indicator, the header
                // template size, the time-region sizes and the all-day drawing are all refreshed.
                dayViewLayout.UpdateCurrentTimeIndicator();
                viewHeader?.InvalidateTemplateMeasure();
                dayViewLayout.InvalidateTimeRegionViewMeasure();
                allDayAppointmentsLayout?.InvalidateAllDayAppointmentsDraw();
            }
            else if (propertyName == "MinimumDateTime")
            {
                viewHeader?.InvalidateTemplateMeasure();
            }

            viewHeader?.InvalidateDrawable();
            dayViewLayout.InvalidateDrawView();
        }

        /// <inheritdoc/>
        void INotifySchedulerLayout.InvalidateLayout()
        {
            // Sizes are invalidated from the scroll view down to its content, then this control,
            // and then the time-slot layout is told to lay out again.
            scrollView!.InvalidateMeasure();
            ((IView)scrollView.Content).InvalidateMeasure();

            SchedulerViewHelper.InvalidateMeasure(this);

            dayViewLayout.InvalidateLayout();
        }

        /// <inheritdoc/>
        void INotifySchedulerLayout.UpdateTodayStyleChange()
        {
            // The header is only redrawn when today's date is among the visible dates.
            if (VisibleDates!.Contains(DateTime.Now.Date))
            {
                viewHeader?.InvalidateDrawable();
            }
        }

        /// <inheritdoc/>
        public void RemoveHandler()
        {
            // Tears the children down one by one, removing them and disconnecting each platform
            // handler that has a platform view.
            if (viewHeader != null)
            {
                this.RemoveViewHeaderHandler();
            }

            if (dayViewLayout != null)
            {
                dayViewLayout.RemoveHandler();
                if (dayViewLayout.Handler != null && dayViewLayout.Handler.PlatformView != null)
                {
                    dayViewLayout.Handler.DisconnectHandler();
                }
            }

            if (scrollView != null)
            {
                this.Remove(scrollView);
                if (scrollView.Handler != null && scrollView.Handler.PlatformView != null)
                {
                    scrollView.Handler.DisconnectHandler();
                }
            }

            if (allDayAppointmentsLayout != null)
            {
                allDayAppointmentsLayout.RemoveHandlers();
                this.Remove(allDayAppointmentsLayout);
                if (allDayAppointmentsLayout.Handler != null && allDayAppointmentsLayout.Handler.PlatformView != null)
                {
                    allDayAppointmentsLayout.Handler.DisconnectHandler();
                }
            }
        }

        /// <inheritdoc/>
        void INotifyTimeSlotLayout.UpdateScrollPosition(DateTime? dateTime, double? verticalOffset, double? horizontalOffset)
        {
            // A TimeIntervalHeight of -1 skips scrolling; OnInteractionEvent treats the same value
            // as a zero slot height.
            if (this.SchedulerViewInfo.DaysView!.TimeIntervalHeight == -1)
            {
                return;
            }

            // Without an explicit offset, the vertical position comes from the given date, or from
            // DisplayDate when the date is null, relative to StartHour.
            if (!verticalOffset.HasValue)
            {
                if (dateTime.HasValue)
                {
                    dateTime = SchedulerViewHelper.GetMoveToDateTime(dateTime.Value, this.SchedulerViewInfo);
                }

                float timeIntervalHeight = SchedulerViewHelper.GetTimeIntervalSize(this.SchedulerViewInfo.DaysView.TimeIntervalHeight, SchedulerView.Day, 0, 0);
                verticalOffset = SchedulerViewHelper.GetDateTimeVerticalPosition(timeIntervalHeight, dateTime ?? this.SchedulerViewInfo.DisplayDate, SchedulerViewHelper.GetTimeInterval(this.SchedulerViewInfo.DaysView!), this.SchedulerViewInfo.DaysView!.StartHour);
            }

            if (!horizontalOffset.HasValue)
            {
                if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.SchedulerViewInfo))
                { }

                // This view has no horizontal scrolling of its own, so a missing horizontal offset
                // becomes zero.
                horizontalOffset = 0;
            }

            // The scroll request is only made when the target differs from the current offsets.
            if (scrollView!.ScrollY != verticalOffset || scrollView.ScrollX != horizontalOffset)
            {
                scrollView.ScrollToAsync(horizontalOffset!.Value, verticalOffset!.Value, false);
            }
        }

        /// <inheritdoc/>
        void INotifyTimeSlotLayout.UpdateScrollOrientation()
        {
            this.SetTimeSlotScrollOrientation();
        }

        /// <inheritdoc/>
        (DateTime DateTime, SchedulerResource? Resource) INotifySchedulerLayout.GetPositionToDateTime(Rect rect, Point touchDownPoint, Point position)
        {
            bool isHorizontalResourceView = SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.SchedulerViewInfo);

            double timeRulerWidth = this.SchedulerViewInfo.DaysView!.TimeRulerWidth;
            // Width of the date columns, leaving out the time ruler.
            double width = dayViewLayout!.Width - (timeRulerWidth);
            double dayViewHeight = dayViewLayout.Height;
            // The resource is resolved from the scroll-adjusted X before position.X itself is
            // shifted further down.
            var schedulerResource = ResourceViewHelper.GetSelectedHorizontalResourceView(this.SchedulerViewInfo, position.X + this.scrollView!.ScrollX, width);
            double timeInterval = SchedulerViewHelper.GetTimeInterval(this.SchedulerViewInfo?.DaysView);
            int horizontalLinesCount = SchedulerViewHelper.GetHorizontalLinesCount(this.SchedulerViewInfo!.DaysView!, this.SchedulerViewInfo.View);
            float timeIntervalHeight = SchedulerViewHelper.GetTimeIntervalSize(this.SchedulerViewInfo.DaysView!.TimeIntervalHeight, this.SchedulerViewInfo.View, dayViewHeight, horizontalLinesCount);
            // Pixels per hour. Example: a 30-minute interval with 50-pixel slots gives (60 / 30) *
            // 50 = 100.
            double hourSlotHeight = (60 / timeInterval) * timeIntervalHeight;
            // Slots begin at StartHour, so that many hours of height are added back to turn a y
            // offset into a time of day. Example: StartHour 8 at 100 px per hour gives 800.
            double startHourOffset = this.SchedulerViewInfo.DaysView.StartHour * hourSlotHeight;
            // Dragged top edge of the appointment (rect.Y plus the pointer movement), turned into
            // hours. Example: rect.Y 150 moved 40 down gives (190 + 800) / 100 = 9.9 hours, which
            // is 9:54.
            double hours = ((rect.Y + position.Y - touchDownPoint.Y) + startHourOffset) / hourSlotHeight;
            // Negative results, above the first slot, are clamped to midnight.
            TimeSpan time = TimeSpan.FromHours(hours > 0 ? hours : 0);
            List<DateTime> visibleDates = this.SchedulerViewInfo.VisibleDates;
            // Width of one date column, even though the name says height.
            var rowHeight = width / visibleDates.Count;
            var visibleDatesCount = visibleDates.Count;
            int currentCellIndex;
            if (isHorizontalResourceView)
            {
                position.X = position.X + scrollView!.ScrollX;
                var resourceCount = this.SchedulerViewInfo.SchedulerResources != null ? this.SchedulerViewInfo.SchedulerResources.Count : 0;
                // With horizontal resources, each date column is split into one cell per resource.
                rowHeight /= resourceCount;
                if (SchedulerViewHelper.IsResourceType(this.SchedulerViewInfo))
                {
                    // When resources are grouped first, the cell index modulo the date count gives
                    // the date; otherwise dividing by the resource count does. Example: 3 dates, 2
                    // resources, cell 4 gives 4 % 3 = 1 in the first case and 4 / 2 = 2 in the
                    // second.
                    var resourceDayCount = (int)(position.X / rowHeight);
                    currentCellIndex = resourceDayCount % visibleDates.Count;
                }
                else
                {
                    var resourceDayCount = (int)(position.X / rowHeight);
                    currentCellIndex = resourceDayCount / resourceCount;
                }
            }
            else
            {
                currentCellIndex = (int)(position.X / (width / visibleDates.Count));
            }
            // Right-to-left layouts count columns from the right edge.
            currentCellIndex = this.SchedulerViewInfo.IsRTLLayout ? visibleDates.Count - 1 - currentCellIndex : currentCellIndex;

            // The column index is clamped to the valid range so that drags beyond either edge
            // still land on the first or last date.
            if (currentCellIndex <= 0)
            {
                currentCellIndex = 0;
            }
            else if (currentCellIndex >= visibleDates.Count)
            {
                currentCellIndex = visibleDates.Count - 1;
            }

            var endTime = visibleDates[currentCellIndex];
            // Only the hour and minute parts of the time are added to the column's date, so
            // seconds are dropped.
            return (endTime.AddHours(time.Hours).AddMinutes(time.Minutes), schedulerResource);
        }

        /// <inheritdoc/>
        AutoScrollPosition INotifySchedulerLayout.GetAutoScrollPosition(AppointmentViewInfo appointmentViewInfo, Point touchDownPoint, Point position)
        {
            // Returns None when the appointment or view info is missing, and when the position is
            // exactly (0, 0).
            if ((appointmentViewInfo == null || this.SchedulerViewInfo == null) || position == Point.Zero)
            {
                return AutoScrollPosition.None;
            }
            var isRightAligned = this.SchedulerViewInfo.IsRTLLayout;
            bool isHorizontalResourceView = SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.SchedulerViewInfo);
            var rect = appointmentViewInfo.AppointmentViewRect;
            var timeRulerWidth = this.SchedulerViewInfo.DaysView!.TimeRulerWidth;
            var viewContentWidth = isHorizontalResourceView ? dayViewLayout!.Width : dayViewLayout!.Width - timeRulerWidth;
            // True for a single-day view without horizontal resources; it widens the left and
            // right trigger zones to the time ruler width.
            var isIgnoreAutoScrollToDate = !isHorizontalResourceView && SchedulerViewHelper.IsSingleNumberOfDay(this.SchedulerViewInfo.View, this.SchedulerViewInfo.DaysView.NumberOfVisibleDays);
            double viewHeaderHeight = SchedulerViewHelper.GetViewHeaderHeight(this.SchedulerViewInfo.View, this.SchedulerViewInfo.DaysView.ViewHeaderSettings.Height);
            // In a single-day view the header shares its row with the all-day strip, so the taller
            // of the two is used as the row height.
            double allDayRowHeight = (isIgnoreAutoScrollToDate && viewHeaderHeight < this.allDayLayoutHeight) ? this.allDayLayoutHeight : viewHeaderHeight;

            var currentPositionY = scrollView!.ScrollY;
            var currentPositionX = scrollView.ScrollX;
            // Pointer X in content coordinates, which includes the horizontal scroll.
            var xPosition = position.X + currentPositionX;
            var transparentViewHeight = this.scrollView.Frame.Height;
            var viewPortBottom = currentPositionY + transparentViewHeight;
            // Left and right edges of the dragged appointment, found by keeping the grab offset.
            // Example: rect.Left 100, grab at 130, pointer at 40 gives a left edge of 10.
            var leftSwipePositionValue = xPosition - (touchDownPoint.X - rect.Left);
            var rightSwipePositionValue = xPosition + (rect.Right - touchDownPoint.X);
            var topSwipePositionValue = position.Y - (touchDownPoint.Y - rect.Top);
            var swipeWidthValue = 0d;
            var leftSwipeWidthValue = 0d;
            // Default trigger margins are 10 pixels; the left margin for right-to-left layouts is
            // also the ruler width.
            swipeWidthValue = isIgnoreAutoScrollToDate ? timeRulerWidth : 10;
            leftSwipeWidthValue = isIgnoreAutoScrollToDate || isRightAligned ? timeRulerWidth : 10;
            // Horizontal edges are checked before vertical ones, so a drag past a side triggers
            // navigation even when it is also near the top or bottom.
            if (leftSwipePositionValue <= -swipeWidthValue)
            {
                return AutoScrollPosition.LeftSwipe;
            }
            else if (rightSwipePositionValue >= viewContentWidth + leftSwipeWidthValue)
            {
                return AutoScrollPosition.RightSwipe;
            }
            else if (currentPositionY > topSwipePositionValue)
            {
                return AutoScrollPosition.Top;
            }
            else if (position.Y + allDayRowHeight > viewPortBottom)
            {
                return AutoScrollPosition.Bottom;
            }
            else if (position.X > viewContentWidth || position.X < 0)
            {
                return AutoScrollPosition.None;
            }
            return AutoScrollPosition.None;
        }

        /// <inheritdoc/>
        void INotifySchedulerLayout.UpdateScrollOnDrag(AutoScrollPosition autoScrollPosition)
        {
            // Sideways results move to the previous or next date range only when navigation is
            // allowed; top and bottom scroll 10 pixels per call only when scrolling is allowed, so
            // repeated calls keep scrolling.
            if (autoScrollPosition == AutoScrollPosition.None)
            {
                return;
            }

            var viewInfo = this.SchedulerViewInfo;
            var dragDropSettings = viewInfo.DragDropSettings;
            // The vertical offset is read once, before any scroll request is made.
            var top = scrollView.ScrollY;
            var isNavigationNeeded = dragDropSettings.AllowNavigation;
            var isScrollNeeded = dragDropSettings.AllowScroll;
            if (isNavigationNeeded && autoScrollPosition == AutoScrollPosition.LeftSwipe)
            {
                viewInfo.Backward();
            }
            else if (isNavigationNeeded && autoScrollPosition == AutoScrollPosition.RightSwipe)
            {
                viewInfo.Forward();
            }
            else if (isScrollNeeded && autoScrollPosition == AutoScrollPosition.Bottom)
            {
                scrollView!.ScrollToAsync(scrollView.ScrollX, top + 10, false);
            }
            else if (isScrollNeeded && autoScrollPosition == AutoScrollPosition.Top)
            {
                scrollView!.ScrollToAsync(scrollView.ScrollX, top - 10, false);
            }
        }

        /// <inheritdoc/>
        void IScrollYPosition.ScrollTo(double offset, double height)
        {
            // Does nothing when the top or bottom edge of the range lies strictly inside the
            // viewport; otherwise it scrolls to the offset, clamped to the largest valid offset.
            if ((offset > scrollView!.ScrollY && offset < scrollView.ScrollY + scrollView.Height)
                || ((offset + height) > scrollView.ScrollY && (offset + height) < scrollView.ScrollY + scrollView.Height))
            {
                return;
            }

            // Largest offset that still fills the viewport. Example: content 1200 and viewport 500
            // give 700, so a request for 900 scrolls to 700.
            var maxiumumOffset = scrollView.ContentSize.Height - scrollView.Height;

            if (maxiumumOffset > offset)
            {
                scrollView.ScrollToAsync(0, offset, false);
            }
            else
            {
                scrollView.ScrollToAsync(0, maxiumumOffset, false);
            }
        }

        #endregion
        #region Methods
        /// <summary>
        /// Returns the stored strip height, except in a view showing more than one day whose slots
        /// are scrolled to their end (ScrollY at least content height minus viewport height), where
        /// it returns 0.
        /// </summary>
        internal double GetAllDayLayoutHeight()
        {
            SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.SchedulerViewInfo);
            // True when the view does not show a single day, despite the name.
            var isSingleDayView = !SchedulerViewHelper.IsSingleNumberOfDay(this.SchedulerViewInfo.View, this.SchedulerViewInfo.DaysView!.NumberOfVisibleDays);

            if (isSingleDayView && scrollView!.ScrollY >= scrollView.ContentSize.Height - scrollView.Height)
            {
                return 0;
            }

            return allDayLayoutHeight;
        }

        /// <summary>
        /// Stacks the children from the top: header, then the all-day strip at its top position,
        /// the border over the strip's last pixel row, and the grid filling the rest.
        /// </summary>
        internal override Size LayoutArrangeChildren(Rect childRect)
        {
            var timeRulerWidth = this.SchedulerViewInfo.DaysView!.TimeRulerWidth;
            var headerDayDateTimeRulerWidth = SchedulerViewHelper.GetTimeRulerBasedViewHeaderWidth(timeRulerWidth, this.SchedulerViewInfo.DaysView.NumberOfVisibleDays, this.SchedulerViewInfo.View, childRect.Width);
            double allDayTopPosition = SchedulerViewHelper.GetAllDayTopPosition(this.SchedulerViewInfo);
            double viewHeaderHeight = SchedulerViewHelper.GetViewHeaderHeight(this.SchedulerViewInfo.View, this.SchedulerViewInfo.DaysView.ViewHeaderSettings.Height);
            var isSingleDayView = SchedulerViewHelper.IsSingleNumberOfDay(this.SchedulerViewInfo.View, this.SchedulerViewInfo.DaysView.NumberOfVisibleDays);
            // A single-day header grows to the strip height when the strip is taller. Example:
            // header 50 and strip 80 give 80.
            var headerHeight = (isSingleDayView && viewHeaderHeight < allDayLayoutHeight) ? allDayLayoutHeight : viewHeaderHeight;

            // This flag is fixed to false here, so only the else branches below position the
            // border and the grid.
            bool isHorizontalView = false;
            double timelineResourceHeight = 0;
            bool isRightAligned = this.SchedulerViewInfo.IsRTLLayout;
            double timeRulerLeftPosition = isRightAligned ? childRect.Width - timeRulerWidth : 0;
            double gridLeftPosition = isRightAligned ? 0 : 0 + timeRulerWidth;
            double timeRulerRight = (isRightAligned ? childRect.Width - (timeRulerWidth) : timeRulerWidth) - 1;
            foreach (var child in this.Children)
            {
                if (child == this.viewHeader)
                {
                    // In a single-day right-to-left layout the header block is placed against the
                    // right edge; otherwise it starts at x = 0.
                    var actualViewHeaderHeight = isSingleDayView && this.SchedulerViewInfo.IsRTLLayout ? childRect.Width - headerDayDateTimeRulerWidth : 0;
                    child.Arrange(new Rect(actualViewHeaderHeight, 0, headerDayDateTimeRulerWidth, GetSingleDayViewHeaderHeight(headerHeight)));
                }
                else if (child == this.allDayAppointmentsLayout)
                {
                    child.Arrange(new Rect(0, allDayTopPosition, childRect.Width, allDayLayoutHeight));
                }
                else if (child == this.dayViewTopBorder)
                {
                    // The line runs from (0, 0) to (width, 0) in its own space and is then
                    // arranged as a one-pixel-high rectangle.
                    this.dayViewTopBorder.X1 = 0;
                    this.dayViewTopBorder.X2 = childRect.Width;
                    this.dayViewTopBorder.Y1 = 0;
                    this.dayViewTopBorder.Y2 = 0;
                    if (isHorizontalView)
                    {
                        child.Arrange(new Rect(0, timelineResourceHeight - 1, childRect.Width, 1));
                    }
                    else
                    {
                        child.Arrange(new Rect(0, allDayTopPosition + allDayLayoutHeight - 1, childRect.Width, 1));
                    }
                }
                else if (child == this.grid)
                {
                    if (isHorizontalView)
                    {
                        child.Arrange(new Rect(gridLeftPosition, timelineResourceHeight, childRect.Width - timeRulerWidth, childRect.Height - timelineResourceHeight));
                    }
                    else
                    {
                        // The grid starts right below the strip. Example: strip top 50 and strip
                        // height 40 in an 800-pixel control place it at 90 with a height of 710.
                        child.Arrange(new Rect(0, allDayTopPosition + allDayLayoutHeight, childRect.Width, childRect.Height - allDayTopPosition - allDayLayoutHeight));
                    }
                }
            }

            return childRect.Size;
        }

        internal override Size LayoutMeasure(double width, double height)
        {
            // Unbounded sizes are measured as 0 so that the arithmetic below stays finite.
            var finiteWidth = double.IsFinite(width) ? width : 0;
            var finiteHeight = double.IsFinite(height) ? height : 0;

            double timeRulerWidth = this.SchedulerViewInfo.DaysView!.TimeRulerWidth;
            double viewHeaderHeight = SchedulerViewHelper.GetViewHeaderHeight(this.SchedulerViewInfo.View, this.SchedulerViewInfo.DaysView.ViewHeaderSettings.Height);
            // The strip reports its own height, which may depend on the header height, for example
            // when it is expanded.
            if (allDayAppointmentsLayout != null)
            {
                var allDayHeight = allDayAppointmentsLayout.GetAllDayLayoutHeight(viewHeaderHeight);

                allDayLayoutHeight = allDayHeight;
            }

            int numberOfDays = this.SchedulerViewInfo.DaysView!.NumberOfVisibleDays;

            var dayHeaderView = SchedulerViewHelper.GetTimeRulerBasedViewHeaderWidth(timeRulerWidth, numberOfDays, this.SchedulerViewInfo.View, finiteWidth);

            double viewHeight;

            double viewPortHeight;

            double timeRulerTop = 0;

            // This flag is fixed to false, so measuring always takes the else branch.
            bool isHorizontalResourceView = false;

            if (isHorizontalResourceView)
            {
                var timelineResourceHeight = ResourceViewHelper.GetTimelineResourceTotalHeight(this.SchedulerViewInfo);
                allDayLayoutHeight = allDayAppointments.Count == 0 ? 0 : allDayLayoutHeight;
                viewHeight = viewHeaderHeight;
                viewPortHeight = finiteHeight - allDayLayoutHeight - viewHeaderHeight - timelineResourceHeight;
                double headerTotalHeight = finiteHeight - viewPortHeight;
                timeRulerTop = timeRulerWidth;
                double horizontalResourceViewWidth = SchedulerViewHelper.HorizontalResourceViewDesktopViewPortWidth(this.SchedulerViewInfo, finiteWidth);
                this.SchedulerViewInfo.IsVirtualizationNeeded = horizontalResourceViewWidth > SchedulerViewHelper.GetViewPortWidth(finiteWidth);
            }
            else
            {
                var isSingleDayView = SchedulerViewHelper.IsSingleNumberOfDay(this.SchedulerViewInfo.View, this.SchedulerViewInfo.DaysView.NumberOfVisibleDays);
                // In a multi-day view the strip takes no height when there are no all-day
                // appointments; a single-day view keeps it because the header shares its row.
                allDayLayoutHeight = ((allDayAppointments.Count == 0) && !isSingleDayView) ? 0 : allDayLayoutHeight;
                viewHeight = isSingleDayView && viewHeaderHeight < allDayLayoutHeight ? allDayLayoutHeight : viewHeaderHeight;
                // Viewport height for the time slots. Example: multi-day view with header 50,
                // strip 40 and height 800 gives 710; single-day view with header 50 and strip 80
                // gives 800 - 80 = 720.
                viewPortHeight = finiteHeight - (isSingleDayView ? viewHeight : viewHeight + allDayLayoutHeight);
                foreach (var child in this.Children)
                {
                    if (child == this.viewHeader)
                    {
                        child.Measure(dayHeaderView, GetSingleDayViewHeaderHeight(viewHeight));
                        break;
                    }
                }
                ((VisualElement)this.allDayAppointmentsLayout)?.Measure(finiteWidth, allDayLayoutHeight);
            }

            ////dayView viewport height updating
            dayViewLayout?.UpdateViewPortHeight(viewPortHeight);
            ((VisualElement)grid)?.Measure(finiteWidth - timeRulerTop, viewPortHeight);
            ((VisualElement)this.dayViewTopBorder)?.Measure(finiteWidth, 1);

            return new Size(finiteWidth, finiteHeight);
        }

        protected override ILayoutManager CreateLayoutManager()
        {
            return new SchedulerLayoutManager(this);
        }

        /// <summary>
        /// Returns 0 when there is no strip; in a single-day view with an expandable strip it
        /// subtracts 20. Example: 80 becomes 60.
        /// </summary>
        private double GetSingleDayViewHeaderHeight(double viewHeight)
        {
            if (allDayAppointmentsLayout == null)
            {
                return 0;
            }

            return (SchedulerViewHelper.IsSingleNumberOfDay(this.SchedulerViewInfo.View, this.SchedulerViewInfo.DaysView!.NumberOfVisibleDays) && allDayAppointmentsLayout != null && allDayAppointmentsLayout.IsExpandable()) ? viewHeight - 20 : viewHeight;
        }

        private void AddAllDayAppointmentsLayoutAndViewHeader()
        {
            // The strip is only created when it does not exist yet, and the header only when its
            // resolved height is positive.
            if (allDayAppointmentsLayout == null)
            {
                var dayHeaderLeft = SchedulerViewInfo.DaysView!.TimeRulerWidth;
                // The strip gets a callback so that accessibility clicks on its slots come back
                // through OnSemanticsNodeClick.
                allDayAppointmentsLayout = new AllDayAppointmentsLayout(this.visibleAppointments!, this.VisibleDates!, this.SchedulerViewInfo, SchedulerViewHelper.GetTimeRulerBasedViewHeaderWidth(dayHeaderLeft, this.SchedulerViewInfo.DaysView!.NumberOfVisibleDays, this.SchedulerViewInfo.View, dayHeaderLeft), this, this.DisabledDates, new Action<SemanticsNode, bool>(this.OnSemanticsNodeClick));
                this.Add(allDayAppointmentsLayout);
            }

            if (SchedulerViewHelper.GetViewHeaderHeight(this.SchedulerViewInfo.View, this.SchedulerViewInfo.DaysView!.ViewHeaderSettings.Height) > 0)
            {
                this.CreateViewHeader();
            }
        }

        private void CreateViewHeader()
        {
            if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.SchedulerViewInfo))
            { }

            // Repeated calls keep the existing header instead of adding another one.
            if (viewHeader == null)
            {
                this.viewHeader = new DayHeaderView(this.SchedulerViewInfo, this.VisibleDates!, this.DisabledDates, new Action<SemanticsNode>(this.OnViewHeaderSemanticsNodeClick));
                this.Add(viewHeader);
            }
        }

        private void SetTimeSlotScrollOrientation()
        {
            this.scrollView!.Orientation = ScrollOrientation.Vertical;
        }

        /// <summary>
        /// Accessibility activation becomes a single handled tap one pixel inside the node's
        /// top-left corner, so the hit test lands within the node.
        /// </summary>
        private void OnViewHeaderSemanticsNodeClick(SemanticsNode node)
        {
            this.OnInteractionEvent(new Point(node.Bounds.Left + 1, node.Bounds.Top + 1), true, 1);
        }

        /// <summary>
        /// Slot nodes of the strip go straight to its handler; other nodes are replayed as a single
        /// tap through OnInteractionEvent.
        /// </summary>
        private void OnSemanticsNodeClick(SemanticsNode node, bool isDayView = false)
        {
            double x = node.Bounds.Left + 1;
            double y = node.Bounds.Top + 1;
            if (isDayView)
            {
                this.allDayAppointmentsLayout?.OnSlotSemanticsNodeClick(new Point(x, y), this.SchedulerViewInfo.IsRTLLayout);
            }
            else
            {
                var viewHeaderHeight = SchedulerViewHelper.GetViewHeaderHeight(this.SchedulerViewInfo.View, this.SchedulerViewInfo.DaysView!.ViewHeaderSettings.Height);

                if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.SchedulerViewInfo))
                { }
                // With this flag false, y is not shifted by the header height.
                bool isHorizontalResourceView = false;

                if (isHorizontalResourceView)
                {
                    y += viewHeaderHeight;
                }
                this.OnInteractionEvent(new Point(x, y), true, 1);
            }
        }

        private void UpdateViewAppointments()
        {
            // Both lists are cleared first, so a null source leaves them empty instead of keeping
            // stale items.
            this.allDayAppointments.Clear();
            this.appointments.Clear();

            if (this.visibleAppointments == null)
            {
                return;
            }

            // A copy is filtered, so the RemoveAll calls do not change the caller's list.
            var appointments = this.visibleAppointments.ToList();
            bool isHorizontalResourceViewDesktop = SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.SchedulerViewInfo);

            // For the mobile horizontal resource view, appointments with no resource ids are
            // dropped, then those that do not include the selected resource.
            if (SchedulerViewHelper.IsHorizontalResourceViewMobile(this.SchedulerViewInfo))
            {
                appointments.RemoveAll(a => a.ResourceIds == null || a.ResourceIds.Count == 0);
            }

            if (SchedulerViewHelper.IsHorizontalResourceViewMobile(this.SchedulerViewInfo))
            {
                appointments.RemoveAll(a => a.ResourceIds != null && !a.ResourceIds.Contains(this.SchedulerViewInfo.ResourceView!.SelectedResourceId));
            }

            foreach (SchedulerAppointment appointment in appointments)
            {
                // Example: 9:00 to 9:00 the next day is 24 hours and goes to the all-day list;
                // 9:00 to 8:30 the next day stays timed unless it is spanned.
                if (appointment.IsAllDay || (appointment.ActualEndTime - appointment.ActualStartTime).TotalHours >= 24 || appointment.IsSpanned)
                {
                    this.allDayAppointments.Add(appointment);
                }
                else
                {
                    this.appointments.Add(appointment);
                }
            }
        }

        private void ExpandAllDayLayout()
        {
            // Animates from 0 to 1 over 250 ms with 16 ms ticks; each tick sets the strip height
            // and measures and arranges this control directly, so the grid follows the strip on
            // every frame.
            new Animation(
            (value) =>
            {
                allDayAppointmentsLayout?.UpdateAllDayLayoutHeight(value, true);
                this.LayoutMeasure(this.Width, this.Height);
                this.LayoutArrangeChildren(new Rect(0, 0, this.Width, this.Height));
            }, 0, 1).Commit(this, "AllDayExpand", 16, 250);
        }

        private void CollapseAllDayLayout()
        {
            // Same timing as expanding, with the strip told to shrink; the name given to Commit is
            // the one AllDayAnimationIsRunning looks for.
            new Animation(
            (value) =>
            {
                var isHorizontalResourceView = SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.SchedulerViewInfo);
                allDayAppointmentsLayout?.UpdateAllDayLayoutHeight(value, false);
                this.LayoutMeasure(this.Width, this.Height);
                this.LayoutArrangeChildren(new Rect(0, 0, this.Width, this.Height));
            }, 0, 1).Commit(this, "AllDayCollapsed", 16, 250);
        }

        private void OnScrollViewScrolled(object? sender, ScrolledEventArgs e)
        {
            // Keeps the time-slot and all-day layouts on the same offsets and tells the view info
            // the new vertical offset along with the first visible date.
            this.SetScrollOffset(e.ScrollY, e.ScrollX);
            this.SchedulerViewInfo!.OnDaysViewScrolled(e.ScrollY, VisibleDates![0]);
        }

        private void SetScrollOffset(double offset, double horizontalOffset)
        {
            // Both layouts receive the same vertical and horizontal offsets.
            dayViewLayout?.SetScrollOffset(offset, horizontalOffset);
            allDayAppointmentsLayout?.SetScrollOffset(offset, horizontalOffset);
        }

        /// <summary>
        /// Hit tests a tap in the header and all-day rows, raising a header or week-number
        /// interaction or passing the tap to the strip; taps below those rows are ignored.
        /// </summary>
        private void OnInteractionEvent(Point position, bool isHandled, int tapCount = 1)
        {
            double timeRulerWidth = SchedulerViewInfo.DaysView!.TimeRulerWidth;
            // Header width including the time ruler; the multi-day branch subtracts the ruler
            // before using it.
            double dayHeaderHeight = SchedulerViewHelper.GetTimeRulerBasedViewHeaderWidth(timeRulerWidth, SchedulerViewInfo.TimelineView!.NumberOfVisibleDays, SchedulerViewInfo.View, this.Width);
            double viewHeaderHeight = SchedulerViewHelper.GetViewHeaderHeight(SchedulerViewInfo.View, SchedulerViewInfo.DaysView.ViewHeaderSettings.Height);
            bool isRightAligned = SchedulerViewInfo.IsRTLLayout;
            double x = position.X;
            double y = position.Y;
            double timeInterval = SchedulerViewHelper.GetTimeInterval(SchedulerViewInfo.DaysView);

            // The -1 height setting gives 0 here, and header taps then keep the bare date without
            // a time.
            var timeIntervalHeight = SchedulerViewInfo.DaysView.TimeIntervalHeight != -1
            ? SchedulerViewHelper.GetTimeIntervalSize(SchedulerViewInfo.DaysView.TimeIntervalHeight, SchedulerViewInfo.View, 0, 0)
            : 0;

            SchedulerResource? schedulerResource = null;
            // Only the mobile horizontal resource view attaches a resource, the one matching the
            // selected id.
            if (SchedulerViewHelper.IsHorizontalResourceViewMobile(this.SchedulerViewInfo) && this.SchedulerViewInfo.SchedulerResources != null && this.SchedulerViewInfo.SchedulerResources.Count > 0)
            {
                schedulerResource = this.SchedulerViewInfo.SchedulerResources.FirstOrDefault(r => r.Id.Equals(this.SchedulerViewInfo.ResourceView!.SelectedResourceId));
            }

            if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.SchedulerViewInfo))
            { }

            // Single-day view: the date header is a ruler-width block on the left (right for
            // right-to-left) sharing its row with the strip.
            if (SchedulerViewHelper.IsSingleNumberOfDay(SchedulerViewInfo.View, SchedulerViewInfo.DaysView.NumberOfVisibleDays))
            {
                // Taps below both the header and the strip are ignored.
                if (y > viewHeaderHeight && y > allDayLayoutHeight)
                {
                    return;
                }

                var headerDayDateLeft = isRightAligned ? this.Width - timeRulerWidth : 0;

                if (x >= headerDayDateLeft && x < (headerDayDateLeft + timeRulerWidth) && y >= 0 && y < viewHeaderHeight)
                {
                    var viewHeaderSelectedDate = VisibleDates![0];

                    if (!SelectionHelper.CanSelectViewHeader(viewHeaderSelectedDate, this.DisabledDates!, SchedulerViewInfo.MinimumDateTime, SchedulerViewInfo.MaximumDateTime, SchedulerViewInfo.View))
                    {
                        return;
                    }

                    // When slot heights are known, the header date gets the time of the slot at
                    // the top of the viewport.
                    if (timeIntervalHeight > 0)
                    {
                        viewHeaderSelectedDate = SelectionHelper.GetTimeFromHeight(this.scrollView!.ScrollY, SchedulerViewInfo.DaysView.StartHour, timeIntervalHeight, timeInterval, viewHeaderSelectedDate);
                    }

                    this.SchedulerViewInfo.TriggerSchedulerInteractionEvent(isHandled, tapCount, viewHeaderSelectedDate, SchedulerElement.ViewHeader);
                }
                else if (y < allDayLayoutHeight)
                {
                    // The tap position is passed to the strip as is, since in a single-day view
                    // the strip's row starts at the same y as the header.
                    this.allDayAppointmentsLayout?.OnTapGestureAction(position, isHandled, tapCount, isRightAligned, schedulerResource);
                }
            }
            else
            {
                // Multi-day view: header on top and strip below it, so anything below their
                // combined height is ignored.
                if (y > viewHeaderHeight + allDayLayoutHeight)
                {
                    return;
                }

                // The week-number cell is only checked when week numbers are shown, the ruler has
                // width and more than one day is visible.
                if (SchedulerViewInfo.ShowWeekNumber && SchedulerViewInfo.DaysView.TimeRulerWidth > 0 && SchedulerViewInfo.DaysView.NumberOfVisibleDays != 1
                    && this.viewHeader != null && this.viewHeader.WeekNumberRect.Contains((PointF)position))
                {
                    this.SchedulerViewInfo.TriggerSchedulerInteractionEvent(isHandled, tapCount, VisibleDates![0], SchedulerElement.WeekNumber, null, false, null, false, this.viewHeader.WeekNumber);
                    return;
                }

                // Left edge of the date cells: in left-to-right layouts it is the control width
                // minus the cells' width, which equals the ruler width.
                dayHeaderHeight -= timeRulerWidth;
                var viewHeaderLeft = isRightAligned ? 0 : this.Width - dayHeaderHeight;

                if (x >= viewHeaderLeft && x < (viewHeaderLeft + dayHeaderHeight) && y >= 0 && y < viewHeaderHeight)
                {
                    // Distance into the date cells, measured from the ruler edge on the matching
                    // side.
                    var locx = isRightAligned ? this.Width - position.X - timeRulerWidth : position.X - timeRulerWidth;

                    if (locx < 0)
                    {
                        return;
                    }

                    var visibleDatesCount = VisibleDates!.Count;
                    // Column width and index. Example: width 800, ruler 60 and 7 days give 740 / 7
                    // = 105.7; locx 300 gives column 2.
                    var rowHeight = dayHeaderHeight / visibleDatesCount;

                    var xPos = (int)(locx / rowHeight);
                    // An index past the end falls back to the last visible date.
                    var viewHeaderSelectedDate = xPos < visibleDatesCount ? VisibleDates[xPos] : this.VisibleDates![visibleDatesCount - 1];

                    if (!SelectionHelper.CanSelectViewHeader(viewHeaderSelectedDate, this.DisabledDates!, SchedulerViewInfo.MinimumDateTime, SchedulerViewInfo.MaximumDateTime, SchedulerViewInfo.View))
                    {
                        return;
                    }

                    if (timeIntervalHeight > 0)
                    {
                        viewHeaderSelectedDate = SelectionHelper.GetTimeFromHeight(this.scrollView!.ScrollY, SchedulerViewInfo.DaysView.StartHour, timeIntervalHeight, timeInterval, viewHeaderSelectedDate);
                    }

                    this.SchedulerViewInfo.TriggerSchedulerInteractionEvent(isHandled, tapCount, viewHeaderSelectedDate, SchedulerElement.ViewHeader);
                }
                else if (y >= viewHeaderHeight && y < viewHeaderHeight + allDayLayoutHeight)
                {
                    // The strip sits below the header here, so y is moved into the strip's own
                    // coordinates.
                    this.allDayAppointmentsLayout?.OnTapGestureAction(new Point(position.X, position.Y - viewHeaderHeight), isHandled, tapCount, isRightAligned, schedulerResource);
                }
            }

            // Only a long press (not handled, one tap) turns on dragging of all-day appointments.
            if (!isHandled && tapCount == 1)
            {
                allDayAppointmentsLayout?.EnableAppointmentDragging();
            }
        }

        private void RemoveViewHeaderHandler()
        {
            // After removal and handler disconnection the field is set to null so that
            // CreateViewHeader builds a new header next time.
            if (viewHeader != null)
            {
                viewHeader?.RemoveViewHeaderTemplateHandler();
                this.Remove(viewHeader);

                if (viewHeader?.Handler != null && viewHeader.Handler.PlatformView != null)
                {
                    this.viewHeader.Handler.DisconnectHandler();
                }
               
                viewHeader = null;
            }
        }

        private void UpdateSelectionOnKeyNavigation(KeyEventArgs args, DateTime dateTime, double totalTimeInterval, SchedulerResource? schedulerResource)
        {
            // Works out the next candidate date for the key; ValidateDateOnKeyNavigation may call
            // back here to step past candidates that cannot be selected.
            var selection = KeyNavigationHelper.GetDaysKeyNavigationDate(this.SchedulerViewInfo, args, dateTime, totalTimeInterval, this.VisibleDates!, schedulerResource);
            this.ValidateDateOnKeyNavigation(args, totalTimeInterval, selection.SelectedDate, selection.SchedulerResource);
        }

        /// <summary>
        /// Checks a candidate in order: work-week non-working day, outside the visible dates, not
        /// selectable, inside a time region or outside working hours, and selects only when none
        /// apply.
        /// </summary>
        private void ValidateDateOnKeyNavigation(KeyEventArgs args, double totalTimeInterval, DateTime? dateTime, SchedulerResource? resource = null)
        {
            if (!dateTime.HasValue)
            {
                return;
            }

           else if (this.SchedulerViewInfo.View == SchedulerView.WorkWeek && this.SchedulerViewInfo.DaysView!.NonWorkingDays.ToString().Contains(dateTime.Value.DayOfWeek.ToString()))
            {
                this.UpdateSelectionOnKeyNavigation(args, dateTime.Value, totalTimeInterval, resource);
            }
            else if (!this.VisibleDates!.Contains(dateTime.Value.Date))
            {
                ((ISchedulerKeyListener)this.SchedulerViewInfo).SwipeOnKeyNavigation(args, dateTime.Value, resource);
            }
            else if (!SelectionHelper.CanSelectTimeSlot(dateTime.Value, this.DisabledDates!, this.SchedulerViewInfo.MinimumDateTime, this.SchedulerViewInfo.MaximumDateTime, this.SchedulerViewInfo.View, this.SchedulerViewInfo.DaysView))
            {
                // Disabled dates are stepped over; other reasons for rejecting a slot, such as
                // minimum or maximum limits, end the navigation.
                if (this.DisabledDates!.Contains(dateTime.Value.Date))
                {
                    this.UpdateSelectionOnKeyNavigation(args, dateTime.Value, totalTimeInterval, resource);
                }
                else
                {
                    return;
                }
            }
            else if (TimeRegionHelper.IsInteractionWithinTimeRegion(dayViewLayout.GetVisibleTimeRegions(), dateTime.Value, dateTime.Value.AddMinutes(totalTimeInterval), resource)
                || dateTime.Value.TimeOfDay >= TimeSpan.FromHours(this.SchedulerViewInfo.DaysView!.EndHour)
                || dateTime.Value.TimeOfDay < TimeSpan.FromHours(this.SchedulerViewInfo.DaysView!.StartHour))
            {
                this.UpdateSelectionOnKeyNavigation(args, dateTime.Value, totalTimeInterval, resource);
            }
            else
            {
                // Accepted slot: the key is marked handled, a cell interaction is raised, the slot
                // is selected, and only Left and Right keys trigger scrolling to it.
                args.Handled = true;

                this.SchedulerViewInfo.TriggerSchedulerInteractionEvent(false, 0, dateTime, SchedulerElement.SchedulerCell, null, false, resource, true);
                ((INotifySchedulerLayout)this).UpdateSelection(dateTime, null, resource);

                if (args.Key == KeyboardKey.Left || args.Key == KeyboardKey.Right)
                {
                    this.UpdateScrollOnKeyNavigation(dateTime.Value, totalTimeInterval);
                }
            }
        }

        private void UpdateScrollOnKeyNavigation(DateTime dateTime, double totalTimeInterval, bool allDayExpandedOrCollapsed = false)
        {
            // The slot height is computed from the scroll view's frame height and the slot count.
            int timeSlotCount = SchedulerViewHelper.GetHorizontalLinesCount(SchedulerViewInfo.DaysView, SchedulerViewInfo.View);
            float timeIntervalHeight = SchedulerViewHelper.GetTimeIntervalSize(SchedulerViewInfo.DaysView.TimeIntervalHeight, SchedulerViewInfo.View, scrollView.Frame.Height, timeSlotCount);
            // Minutes from StartHour, clamped at 0, turned into a slot row position. Example:
            // StartHour 8, 10:30, 30-minute slots of 50 px give 150 minutes, 5 slots, 250 px.
            var currentTotalMinutes = Math.Max(0, dateTime.TimeOfDay.TotalMinutes - TimeSpan.FromHours(SchedulerViewInfo.DaysView.StartHour).TotalMinutes);
            int timeSlotCellCount = (int)(currentTotalMinutes / totalTimeInterval);
            double verticalPosition = timeSlotCellCount * timeIntervalHeight;
            var horizontal = scrollView.ScrollX;
            var needToUpdateHorizontalScroll = false;

            var isHorizontalResourceView = SchedulerViewHelper.IsHorizontalResourceViewDesktop(SchedulerViewInfo);
            if (isHorizontalResourceView)
            {
                int index = VisibleDates.IndexOf(dateTime.Date);
                // Selected resource index, falling back to 0 when there are no resources or no
                // match.
                var resourceIndex = this.SchedulerViewInfo.SchedulerResources?.FindIndex(r => r.Id.Equals(this.SchedulerViewInfo.ResourceView!.SelectedResourceId)) ?? 0;
                resourceIndex = resourceIndex < 0 ? 0 : resourceIndex;

                if (index >= 0)
                {
                    var horizontalResourceCellWidth = ResourceViewHelper.GetHorizontalResourceCellWidth(dayViewLayout.Width, 0, VisibleDates!, SchedulerViewInfo);
                    int totalDateCount = VisibleDates.Count;
                    int totalResourceCount = this.SchedulerViewInfo.SchedulerResources?.Count ?? 1;
                    int index2 = SchedulerViewHelper.GetHorizontalResourceDateIndex(SchedulerViewInfo, index, totalDateCount, totalResourceCount, resourceIndex);
                    var timeRulerWidth = SchedulerViewInfo.DaysView.TimeRulerWidth < 0 ? 0 : SchedulerViewInfo.DaysView.TimeRulerWidth;
                    var containerWidth = (DesiredSize.Width > 0 ? DesiredSize.Width : this.Width) - (timeRulerWidth);
                    var horizontalDatePosition = SchedulerViewHelper.GetDateTimeHorizontalPosition(SchedulerViewInfo, SchedulerViewInfo.DisplayDate, index2, totalDateCount, containerWidth);
                    var isRightAligned = SchedulerViewInfo.IsRTLLayout;
                    // Far edge of the viewport: right edge in left-to-right layouts, left edge in
                    // right-to-left ones.
                    var scrollWidth = isRightAligned ? scrollView.ScrollX - scrollView.Frame.Width : scrollView.ScrollX + scrollView.Frame.Width;

                    // When the target cell lies beyond the viewport's far edge, the scroll is set
                    // to bring that edge in line with the far side of the cell.
                    if ((!isRightAligned && scrollWidth < (horizontalDatePosition + horizontalResourceCellWidth)) || (isRightAligned && scrollWidth > (horizontalDatePosition - horizontalResourceCellWidth)))
                    {
                        horizontal = SchedulerViewInfo.IsRTLLayout ? (horizontalDatePosition - horizontalResourceCellWidth) + scrollView.Frame.Width : horizontalDatePosition + horizontalResourceCellWidth - scrollView.Frame.Width;
                        needToUpdateHorizontalScroll = true;
                    }
                    else if ((!isRightAligned && scrollView.ScrollX > horizontalDatePosition) || (isRightAligned && scrollView.ScrollX < horizontalDatePosition))
                    {
                        horizontal = SchedulerViewInfo.IsRTLLayout ? scrollView.ScrollX + horizontalResourceCellWidth : horizontalDatePosition;
                        needToUpdateHorizontalScroll = true;
                    }
                }
            }

            // A slot below the viewport is aligned to the bottom, or kept at the top when the flag
            // is set, and then clamped to the largest offset. Example: ScrollY 0, frame 500, slot
            // at 600 with height 50 gives 600 + 50 - 500 = 150.
            if ((scrollView.ScrollY + scrollView.Frame.Height) < (verticalPosition + timeIntervalHeight))
            {
                ////The vertical position is greater than the container height and we calculate how muchis greater than current scroll.
                verticalPosition = allDayExpandedOrCollapsed ? verticalPosition : verticalPosition + timeIntervalHeight - scrollView.Frame.Height;
                verticalPosition = (verticalPosition > scrollView.ContentSize.Height - scrollView.Frame.Height ? scrollView.ContentSize.Height - scrollView.Frame.Height : verticalPosition);
                this.scrollView.ScrollToAsync(horizontal, verticalPosition, false);
            }
            else if (scrollView.ScrollY > verticalPosition)
            {
                this.scrollView.ScrollToAsync(horizontal, verticalPosition, false);
            }
            else if (needToUpdateHorizontalScroll)
            {
                this.scrollView.ScrollToAsync(horizontal, scrollView.ScrollY, false);
            }
        }
        #endregion
    }
}
