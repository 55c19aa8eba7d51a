using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.Core;
using Microsoft.Maui.Handlers;
using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the day view classs.
    /// </summary>
    internal class DayViewLayout : SchedulerLayout
    {
        #region Fields

        /// <summary>
        /// Variable holds list of dates need to be displayed in day view.
        /// </summary>
        private List<DateTime> visibleDates;

        /// <summary>
        /// Variable holds reference for the scheduler view settings which contains current scheduler settings.
        /// </summary>
        private ISchedulerViewInfo schedulerViewInfo;

        /// <summary>
        /// Variable holds the reference used to scroll to a position.
        /// </summary>
        private IScrollYPosition scrollTo;

        /// <summary>
        /// Variable holds reference of the day view.
        /// </summary>
        private DayView dayView;

        /// <summary>
        /// Variable holds reference of the day appointments view.
        /// </summary>
        private DayAppointmentsView dayAppointmentsView;

        /// <summary>
        /// Variable holds reference of the current data time indicator view.
        /// </summary>
        private CurrentTimeIndicatorView currentTimeIndicatorView;

        /// <summary>
        /// Variable holds reference of selection cell view.
        /// </summary>
        private SelectionView selectionView;

        /// <summary>
        /// Variable holds reference for time regions los visible in day view.
        /// </summary>
        private List<SchedulerTimeRegion> visibleTimeRegions;

        /// <summary>
        /// Variable holds reference of list of disabled dates need to be displayed in day view.
        /// </summary>
        private List<DateTime> disabledDates;

        /// <summary>
        /// Variable holds the reference of the interaction helper for DayAndWeek views.
        /// </summary>
        private IDaysViewInteraction dayViewInteraction;

        /// <summary>
        /// Variable holds the scheduler layout view port height height.
        /// </summary>
        private double viewPortHeight;

        /// <summary>
        /// Holds scroll pixel vertical direction.
        /// </summary>
        private double scrollYPosition;

        /// <summary>
        /// Holds scroll pixel in horizontal direction.
        /// </summary>
        private double scrollXPosition;

        /// <summary>
        /// Holds current scroll pixel in horizontal direction.
        /// </summary>
        private double scrollXOffset;

        /// <summary>
        /// Holds view port width of the horizontal resource view.
        /// </summary>
        private double viewPortWidth = 0;

        /// <summary>
        /// Determines the timeslot count in scheduler layout.
        /// </summary>
        private int timeSlotCount;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DayViewLayout"/> class.
        /// </summary>
        /// <param name="schedulerViewInfo"> Variable holds reference for the scheduler view settings which contains
        /// current scheduler settings.</param>
        /// <param name="visibleDates"> Variable holds list of dates need to be displayed in the views.</param>
        /// <param name="disabledDates"> Variable holds list of dates need to be displayed in the views.</param>
        /// <param name="visibleAppointments"> Variable holds list of appointments that are visible in the views.</param>
        /// <param name="selectedDate"> Variable holds the reference date of the visible dates.</param>
        /// <param name="dayViewsInteractionHelper"> Variable holds the reference of the interaction helper for DayAndWeek views.</param>
        /// <param name="scrollOffset"> Variable holds the reference used to scroll to a position.</param>
        internal DayViewLayout(
            ISchedulerViewInfo schedulerViewInfo,
            List<DateTime> visibleDates,
            List<DateTime> disabledDates,
            List<SchedulerAppointment> visibleAppointments,
            DateTime? selectedDate,
            IDaysViewInteraction dayViewsInteractionHelper,
            IScrollYPosition scrollOffset)
        {
            this.schedulerViewInfo = schedulerViewInfo;
            this.scrollTo = scrollOffset;
            this.dayViewInteraction = dayViewsInteractionHelper;
            this.visibleDates = visibleDates;
            this.disabledDates = disabledDates;
            // The slot count is kept in one place and passed to every child, so all of them divide
            // the height the same way.
            this.timeSlotCount = SchedulerViewHelper.GetHorizontalLinesCount(this.schedulerViewInfo.DaysView, this.schedulerViewInfo.View);
            this.MinimumHeightRequest = 50;
            this.MinimumWidthRequest = 100;
            // The day view and appointments view get callbacks, so accessibility focus can scroll
            // the layout and accessibility taps go through the same selection path as touch.
            this.dayView = new DayView(visibleDates, this.disabledDates, schedulerViewInfo, timeSlotCount, ScrollToCore, OnSemanticsNodeClick);
            base.Add(this.dayView);

            this.dayAppointmentsView = new DayAppointmentsView(this.visibleDates, visibleAppointments, schedulerViewInfo, timeSlotCount, ScrollToCore, OnAppointmentSemanticsNodeClick, dayView.GetSemanticsNodes);
            base.Add(this.dayAppointmentsView);
            // A selected date that cannot be selected (disabled, or outside the minimum or
            // maximum) is dropped, so the selection view starts empty.
            selectedDate = (selectedDate == null || !SelectionHelper.CanSelectTimeSlot(selectedDate.Value, disabledDates, schedulerViewInfo.MinimumDateTime, schedulerViewInfo.MaximumDateTime, schedulerViewInfo.View, schedulerViewInfo.DaysView)) ? null : selectedDate;
            this.selectionView = new SelectionView(schedulerViewInfo, this.visibleDates, selectedDate, timeSlotCount);

            this.currentTimeIndicatorView = new CurrentTimeIndicatorView(schedulerViewInfo, visibleDates, this.timeSlotCount);

            base.Add(this.selectionView);
            // The selection and current-time overlays take no input, so taps reach the day and
            // appointment views underneath.
            this.selectionView.InputTransparent = true;

            this.AddCurrentTimeIndicatorView();
            this.currentTimeIndicatorView.InputTransparent = true;
            this.UpdateVisibleTimeRegions();
            if (selectedDate != null && (schedulerViewInfo.CellSelectionView.Background != null || schedulerViewInfo.CellSelectionView.Template != null))
            {
                // With no appointment, the selection view goes to z-index -1, below the
                // appointments, so a cell highlight does not cover them.
                UpdateSelectionViewsZIndex(null);
            }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Updates the disabled dates change.
        /// </summary>
        /// <param name="disabledDates">The disabled dates.</param>
        internal void UpdateDisabledDatesChange(List<DateTime> disabledDates)
        {
            // Returns early if it is the same list instance or if both lists are empty, which
            // avoids a redraw that would change nothing.
            if (this.disabledDates == disabledDates || (this.disabledDates.Count == 0 && disabledDates.Count == 0))
            {
                return;
            }

            this.disabledDates = disabledDates;
            this.dayView.UpdateDisabledDatesChange(disabledDates);
        }

        /// <summary>
        /// Method to handle distribute visible dates change.
        /// </summary>
        /// <param name="value">Varible holds collection of visible dates.</param>
        /// <param name="isFirstOrLastVisibleDateChanged">Holds a value that indicates the first or last visible date changed or not.</param>
        internal void UpdateVisibleDatesChange(List<DateTime> value, bool isFirstOrLastVisibleDateChanged = false)
        {
            // Only a reference check is made, so a new list with the same dates still refreshes
            // every child.
            if (this.visibleDates == value)
            {
                return;
            }

            this.visibleDates = value;
            this.dayView.UpdateVisibleDatesChange(value, isFirstOrLastVisibleDateChanged);
            this.dayAppointmentsView?.UpdateVisibleDatesChange(value);
            // Time regions depend on the visible dates, so they must be recalculated before the
            // children that show them.
            this.UpdateVisibleTimeRegions();
            this.selectionView.UpdateVisibleDates(this.visibleDates);
            this.currentTimeIndicatorView.UpdateVisibleDates(this.visibleDates);
        }

        /// <summary>
        /// Method to handle distribute visible appointments change.
        /// </summary>
        /// <param name="value">Appointments as collection.</param>
        internal void UpdateVisibleAppointments(List<SchedulerAppointment> value)
        {
            // Old appointment selection rectangles would point at positions that are no longer
            // valid, so they are cleared before the new appointments are laid out.
            this.selectionView.ClearAppointmentSelection();
            this.dayAppointmentsView.UpdateVisibleAppointments(value);
        }

        /// <summary>
        /// Disable all the interactions in day view element when draging is in progress.
        /// </summary>
        /// <param name="isInteractionDisable">Holds a value that indicates the scheduler interaction is disabled or not.</param>
        internal void UpdateLayoutInteraction(bool isInteractionDisable)
        {
            // Turning the whole layout off blocks input to every child while a drag is running.
            this.IsEnabled = !isInteractionDisable;
        }

        /// <summary>
        /// To refresh the current time indicator.
        /// </summary>
        internal void UpdateCurrentTimeIndicator()
        {
            // The indicator view is added only when it is not already a child, so it cannot be
            // added twice. Otherwise it just redraws.
            if (!base.Contains(currentTimeIndicatorView))
            {
                this.AddCurrentTimeIndicatorView();
            }
            else
            {
                this.currentTimeIndicatorView.UpdateCurrentTimeIndicator();
            }
        }

        /// <summary>
        /// Method to update the selectedd date.
        /// </summary>
        /// <param name="value">Date as DateTime structure.</param>
        internal void UpdateSelection(DateTime? value)
        {
            // Null is kept and clears the selection. A date that cannot be selected is also turned
            // into null, rather than being ignored.
            var isValidDate = value == null || SelectionHelper.CanSelectTimeSlot(value.Value, this.disabledDates, this.schedulerViewInfo.MinimumDateTime, this.schedulerViewInfo.MaximumDateTime, this.schedulerViewInfo.View, this.schedulerViewInfo.DaysView);
            value = isValidDate ? value : null;
            this.selectionView.UpdateSelection(value);
        }

        /// <summary>
        /// Some view does not have scrollbar. They have scrolling so we need to update those view values.
        /// </summary>
        /// <param name="newScrollYPosition">Variable to hold the new y position of the scroll.</param>
        /// <param name="newScrollXPosition">Variable to hold the new x position of the scroll.</param>
        internal void SetScrollOffset(double newScrollYPosition, double newScrollXPosition)
        {
            // Unchanged offsets return early, so the appointments view is not updated again for
            // the same position.
            if (scrollYPosition == newScrollYPosition && scrollXPosition == newScrollXPosition)
            {
                return;
            }

            scrollYPosition = newScrollYPosition;
            scrollXPosition = newScrollXPosition;
            this.dayAppointmentsView?.SetScrollOffset(newScrollYPosition, newScrollXPosition);
        }

        /// <summary>
        /// Method to invalidate the appointments measure.
        /// </summary>
        internal void InvalidateAppointmentsDraw()
        {
            this.dayAppointmentsView.InvalidateViewMeasure();
        }

        /// <summary>
        /// Method to invalidate the time region view.
        /// </summary>
        internal void InvalidateTimeRegionViewMeasure()
        {
            this.dayView.InvalidateTemplateMeasure();
        }

        /// <summary>
        /// Method to refresh the child views.
        /// </summary>
        internal void InvalidateDrawView()
        {
            this.dayView.InvalidateDrawable();
            this.currentTimeIndicatorView?.InvalidateDrawable();
            // A full redraw also clears any cell or appointment selection.
            this.selectionView.UpdateSelection(null);
        }

        /// <summary>
        /// Measure and arrange the layout views.
        /// </summary>
        internal void InvalidateLayout()
        {
            // Regions are recalculated before measuring, because measure and arrange depend on
            // them.
            this.UpdateVisibleTimeRegions();
            SchedulerViewHelper.InvalidateMeasure(this);
        }

        /// <summary>
        /// Updates the time slot count.
        /// </summary>
        internal void UpdateTimeSlotCount()
        {
            var updatedTimeSlotCount = SchedulerViewHelper.GetHorizontalLinesCount(this.schedulerViewInfo.DaysView, this.schedulerViewInfo.View);
            // An unchanged count returns early. Otherwise every child gets the new count, so they
            // stay in agreement.
            if (this.timeSlotCount == updatedTimeSlotCount)
            {
                return;
            }

            this.timeSlotCount = updatedTimeSlotCount;
            this.dayView.UpdateTimeSlotCount(updatedTimeSlotCount);
            this.dayAppointmentsView?.UpdateTimeSlotCount(updatedTimeSlotCount);
            this.selectionView.UpdateTimeSlotCount(updatedTimeSlotCount);
            this.currentTimeIndicatorView.UpdateTimeSlotCount(updatedTimeSlotCount);
        }

        /// <summary>
        /// Handles the interaction events.
        /// </summary>
        /// <param name="position">Points as interacted position of tapping or clicking.</param>
        /// <param name="isTap">Holds a value if tap enabled or not.</param>
        /// <param name="interactionType">Defines the interaction type.</param>
        internal void OnInteractionEvent(Point position, bool isTap, int interactionType = 1)
        {
            var timingIndent = (float)this.schedulerViewInfo.DaysView.TimeRulerWidth;

            var isRTL = schedulerViewInfo.IsRTLLayout;
            var selectedAppointment = default(SchedulerAppointment);
            SchedulerResource selectedResource = null;

            //Get the appointment layouts rectangle.
            var rows = this.dayAppointmentsView.GetSelectedAppointmentViewRect(new Point(position.X - (isRTL ? 0 : timingIndent), position.Y), out selectedAppointment);

            // A selection background or template draws a visible view, so its z-order must follow
            // whether an appointment or a cell was hit.
            if (schedulerViewInfo.CellSelectionView.Background != null || schedulerViewInfo.CellSelectionView.Template != null)
            {
                UpdateSelectionViewsZIndex(selectedAppointment);
            }

            var height = SchedulerViewHelper.GetTimeIntervalSize(this.schedulerViewInfo.DaysView.TimeIntervalHeight, this.schedulerViewInfo.View, base.Height, this.timeSlotCount);

            // A resource is reported only for the mobile horizontal resource view with at least
            // one resource. It stays null if no resource id matches the selected one.
            if (SchedulerViewHelper.IsHorizontalResourceViewMobile(this.schedulerViewInfo) && this.schedulerViewInfo.SchedulerResources != null && this.schedulerViewInfo.SchedulerResources.Count > 0)
            {
                selectedResource = this.schedulerViewInfo.SchedulerResources.FirstOrDefault(r => r.Id.Equals(this.schedulerViewInfo.ResourceView.SelectedResourceId));
            }

            // The tapped date is worked out even for appointment hits, because the appointment
            // event also reports it.
            var tappedDate = SelectionHelper.GetDayViewSelectedDate(position, this.schedulerViewInfo, visibleDates, visibleTimeRegions, this.Width, height, this.schedulerViewInfo.IsRTLLayout, timingIndent);
            if (selectedAppointment != null && selectedAppointment != null && rows != null && rows.Count > 0)
            {
                var accentColor = SchedulerViewHelper.BrushToColorConverter(this.schedulerViewInfo.SelectedAppointmentBackground);
                this.dayViewInteraction.ClearAllDayAppointmentSelection();
                this.schedulerViewInfo.TriggerSchedulerInteractionEvent(isTap, interactionType, tappedDate, SchedulerElement.Appointment, new List<object> { selectedAppointment }, selectedResource: selectedResource);
                // Only a tap draws the appointment selection. Other interaction types just raise
                // the event.
                if (isTap)
                {
                    //Set the value to draw selection around appointments.
                    this.selectionView.UpdateSelection(null, rows, this.schedulerViewInfo.SelectedAppointmentBackground != null ? accentColor : SelectionHelper.GetAppointmentSelectionColor(selectedAppointment.Background));
                }
            }
            else
            {
                // A tap outside any slot, or on a disabled or out-of-range slot, raises no event
                // and changes nothing.
                if (tappedDate == null || !SelectionHelper.CanSelectTimeSlot(tappedDate.Value, this.disabledDates, this.schedulerViewInfo.MinimumDateTime, this.schedulerViewInfo.MaximumDateTime, this.schedulerViewInfo.View, this.schedulerViewInfo.DaysView))
                {
                    return;
                }

                // Cancel the tap interaction on scheduler sorce view while dragging is in progress.
                if (AppointmentsViewHelper.IsAppointmentDragging(this.schedulerViewInfo.DragAndDropController))
                {
                    // No cell event or selection happens while an appointment drag is running.
                    return;
                }

                // Selection in all-day appointments is cleared first, so only one selected element
                // shows at a time.
                this.dayViewInteraction.ClearAllDayAppointmentSelection();

                this.schedulerViewInfo.TriggerSchedulerInteractionEvent(isTap, interactionType, tappedDate, SchedulerElement.SchedulerCell, selectedResource: selectedResource);

                //Check the condition select time slot if the tap type is tap.
                if (isTap)
                {
                    // The selection is set only after the event has been raised, and only for
                    // taps.
                    this.UpdateSelection(tappedDate);
                }
            }
        }

        /// <summary>
        /// Unhook the event register with child view handler and template views.
        /// </summary>
        internal void RemoveHandler()
        {
            // Template views are removed before each view is detached. A handler is disconnected
            // only when it has a platform view.
            if (this.dayView != null)
            {
                this.dayView.RemoveTimeRegionTemplateViews();
                base.Remove(this.dayView);
                if (this.dayView.Handler != null && this.dayView.Handler.PlatformView != null)
                {
                    this.dayView.Handler.DisconnectHandler();
                }
            }

            if (this.dayAppointmentsView != null)
            {
                this.dayAppointmentsView.RemoveTemplateViews();
                base.Remove(this.dayAppointmentsView);
                if (this.dayAppointmentsView.Handler != null && this.dayAppointmentsView.Handler.PlatformView != null)
                {
                    this.dayAppointmentsView.Handler.DisconnectHandler();
                }
            }

            if (this.selectionView != null)
            {
                base.Remove(this.selectionView);
                if (this.selectionView.Handler != null && this.selectionView.Handler.PlatformView != null)
                {
                    this.selectionView.Handler.DisconnectHandler();
                }
            }

            if (this.currentTimeIndicatorView != null)
            {
                base.Remove(this.currentTimeIndicatorView);
                if (this.currentTimeIndicatorView.Handler != null && this.currentTimeIndicatorView.Handler.PlatformView != null)
                {
                    this.currentTimeIndicatorView.Handler.DisconnectHandler();
                }
            }
        }

        /// <summary>
        /// To update the time regions in time ruler view.
        /// </summary>
        internal void UpdateTimeRegions()
        {
            // The region count is saved before the refresh, so the view still redraws when regions
            // go from some to none, not only when regions are present.
            var isTimeRegionVisible = this.visibleTimeRegions?.Count;
            this.UpdateVisibleTimeRegions();
            if ((isTimeRegionVisible != null && isTimeRegionVisible > 0) || (this.visibleTimeRegions != null && visibleTimeRegions.Count > 0))
            {
                // Without a template, regions are drawn directly. With a template, the template
                // views need a new measure.
                if (this.schedulerViewInfo.DaysView.TimeRegionTemplate == null)
                {
                    this.dayView.InvalidateDrawable();
                }
                else
                {
                    this.dayView.InvalidateTemplateMeasure();
                }
            }
        }

        /// <summary>
        /// Update the layout viewport height.
        /// </summary>
        /// <param name="actualViewPortHeight">Holds value of a viewport height.</param>
        internal void UpdateViewPortHeight(double actualViewPortHeight)
        {
            this.viewPortHeight = actualViewPortHeight;
        }

        /// <summary>
        /// Method to get the visible time regions on the day view layout.
        /// </summary>
        internal List<SchedulerTimeRegion> GetVisibleTimeRegions()
        {
            return visibleTimeRegions;
        }

        /// <summary>
        /// Method to update the selection view based on the fetched selection information.
        /// </summary>
        /// <param name="appointment">The appointment to be selected, if any.</param>
        /// <param name="selectedResource">The resource to be selected, if any.</param>
        /// <returns>Return the value indicating whether the appointment selection happend or not.</returns>
        internal bool UpdateAppointmentSelection(SchedulerAppointment appointment, SchedulerResource selectedResource = null)
        {
            List<Rect> bounds;
            var resourceIndex = -1;

            // Passes -1 as the resource index. A false result means the appointment is not in this
            // view, and nothing is raised or drawn.
            if (this.dayAppointmentsView.CanSelectAppointment(appointment, out bounds, selectedResource, resourceIndex))
            {
                var accentColor = SchedulerViewHelper.BrushToColorConverter(this.schedulerViewInfo.SelectedAppointmentBackground);
                this.schedulerViewInfo.TriggerSchedulerInteractionEvent(selectedElement: SchedulerElement.Appointment, appointments: new List<object> { appointment }, selectedResource:selectedResource);
                this.selectionView.UpdateSelection(null, bounds, this.schedulerViewInfo.SelectedAppointmentBackground != null ? accentColor : SelectionHelper.GetAppointmentSelectionColor(appointment.Background));
                return true;
            }

            return false;
        }
        #endregion
        #region Overrides

        /// <summary>
        /// Measures the view.
        /// </summary>
        /// <param name="widthConstraint">Width constrained for the view to measure.</param>
        /// <param name="heightConstraint">Height constrained for the view to measure.</param>
        /// <returns>Returns Size of the view.</returns>
        internal override Size LayoutMeasure(double widthConstraint, double heightConstraint)
        {
            var width = double.IsFinite(widthConstraint) ? widthConstraint : 0;
            var desiredHeight = double.IsFinite(heightConstraint) ? heightConstraint : 0;
            var layoutWidth = width;

            // -1 makes the slots fill the available height. Any other value gives a fixed content
            // height.
            if (this.schedulerViewInfo.DaysView.TimeIntervalHeight != -1)
            {
                desiredHeight = this.timeSlotCount * SchedulerViewHelper.GetTimeIntervalSize(
                    this.schedulerViewInfo.DaysView.TimeIntervalHeight,
                    this.schedulerViewInfo.View);
            }
            else if (!double.IsFinite(heightConstraint))
            {
                //// The scroll viewer will provide infinity height, in this case we need to calculate available viewport height
                desiredHeight = viewPortHeight;
            }

            var timeRulerViewWidth = this.schedulerViewInfo.DaysView.TimeRulerWidth;
            // When the width is zero, no ruler width is taken off, so children are never measured
            // with a negative width.
            var timeRulerWidth = width > 0 ? timeRulerViewWidth : 0;
            foreach (var element in this.Children)
            {
                // The day view and current-time line cover the ruler area as well. The other
                // children are measured without the ruler width.
                if (element == this.dayView || element == this.currentTimeIndicatorView)
                {
                    element.Measure(layoutWidth, desiredHeight);
                }
                else
                {
                    element.Measure(layoutWidth - timeRulerWidth, desiredHeight);
                }
            }

            return new Size(width, desiredHeight);
        }

        /// <summary>
        /// Works out where the children go horizontally and how tall they are. The values are
        /// shared by LayoutArrangeChildren, which arranges every child from these out values.
        /// </summary>
        internal void CalculateArrangeRectPosition(Rect rect, out double currentXPosition, out double actualXPosition, out double currentWidth, out double actualHeight, out double resourceGlyphWidth, out double timeRulerWidth)
        {
            actualHeight = rect.Height;
            // A TimeIntervalHeight other than -1 fixes the height at slot count times slot size,
            // whatever rectangle is given. For example, 48 slots of 50 give 2400.
            if (schedulerViewInfo.DaysView.TimeIntervalHeight != -1)
            {
                actualHeight = this.timeSlotCount * SchedulerViewHelper.GetTimeIntervalSize(schedulerViewInfo.DaysView.TimeIntervalHeight, schedulerViewInfo.View);
            }

            var timeRulerViewWidth = this.schedulerViewInfo.DaysView.TimeRulerWidth;

            resourceGlyphWidth = timeRulerViewWidth;
            var isRTL = schedulerViewInfo.IsRTLLayout;
            // The ruler takes no leading space in right-to-left layouts, so the time ruler offset
            // is zero there.
            timeRulerWidth = isRTL ? 0 : resourceGlyphWidth;
            // With virtualization the width comes from the stored viewport width rather than the
            // arranged rectangle.
            currentWidth = schedulerViewInfo.IsVirtualizationNeeded ? SchedulerViewHelper.GetViewPortWidth(this.viewPortWidth) : rect.Width;
            // With virtualization the visible window starts one third of the viewport width before
            // the current horizontal scroll, and never goes below zero. For example, scrollXOffset
            // 900 and currentWidth 600 give 900 - 200 = 700, while scrollXOffset 100 gives 0.
            var xOffset = schedulerViewInfo.IsVirtualizationNeeded ? scrollXOffset - currentWidth / 3 > 0 ? scrollXOffset - currentWidth / 3 : 0 : 0;
            currentXPosition = schedulerViewInfo.IsVirtualizationNeeded ? xOffset : 0;
            // Appointment and selection views start after the time ruler in left-to-right layouts.
            // In right-to-left layouts they start at the window offset, because the ruler sits on
            // the far side.
            actualXPosition = schedulerViewInfo.IsVirtualizationNeeded ? isRTL ? xOffset : xOffset + timeRulerViewWidth : timeRulerWidth;
        }

        /// <summary>
        /// Arranges the row in scheduler panel.
        /// </summary>
        /// <param name="bounds">Layout bounds as rectangle.</param>
        /// <returns>Returns Size of the trace view.</returns>
        internal override Size LayoutArrangeChildren(Rect bounds)
        {
            CalculateArrangeRectPosition(bounds, out var currentXPosition, out var actualXPosition, out var currentWidth, out var actualHeight, out var resourceGlyphWidth, out _);
            foreach (var view in this.Children)
            {
                if (view == this.dayView || view == this.currentTimeIndicatorView)
                {
                    // Matches measure: the day view and indicator span the full width from the
                    // window start, and the others sit after the ruler.
                    view.Arrange(new Rect(currentXPosition, 0, currentWidth, actualHeight));
                }
                else
                {
                    view.Arrange(new Rect(actualXPosition, 0, currentWidth - resourceGlyphWidth, actualHeight));
                }
            }

            return bounds.Size;
        }

        /// <summary>
        /// Creates the layout manager.
        /// </summary>
        protected override ILayoutManager CreateLayoutManager()
        {
            return new SchedulerLayoutManager(this);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Method to scroll to the semantics node position.
        /// </summary>
        private void ScrollToCore(SemanticsNode node)
        {
            // Scrolls vertically so the focused accessibility node's top and height are brought
            // into view.
            this.scrollTo.ScrollTo(node.Bounds.Top, node.Bounds.Height);
        }

        /// <summary>
        /// Method to handle the semantics node tap.
        /// </summary>
        /// <param name="node">The semantics node.</param>
        private void OnSemanticsNodeClick(SemanticsNode node)
        {
            // Adding 1 to Left and Top moves the point inside the cell, so it does not fall on the
            // boundary shared with the cell before it.
            this.OnDayViewSemanticsTapped(new Point(node.Bounds.Left + 1, node.Bounds.Top + 1));
        }

        /// <summary>
        /// Method to handle the semantics node tap.
        /// </summary>
        /// <param name="node">The semantics node.</param>
        /// <param name="isDayView">Determines whether the view is day view or not.</param>
        private void OnAppointmentSemanticsNodeClick(SemanticsNode node, bool isDayView = false)
        {
            var timingIndent = this.schedulerViewInfo.DaysView.TimeRulerWidth;
            // The appointment node bounds are relative to the appointments view, so the ruler
            // width is added back to get layout coordinates. Adding 1 puts the point inside the
            // node instead of on its edge.
            var position = new Point(node.Bounds.Left + timingIndent + 1, node.Bounds.Top + 1);
            if (isDayView)
            {
                this.OnDayViewSemanticsTapped(position);
            }
            else
            {
                this.OnInteractionEvent(position, true);
            }
        }

        /// <summary>
        /// Method to handle the tap semantics event for the day view..
        /// </summary>
        /// <param name="position">The position of the tap.</param>
        private void OnDayViewSemanticsTapped(Point position)
        {
            // Uses the same slot height and ruler indent as touch taps, so accessibility taps find
            // the same date.
            var height = SchedulerViewHelper.GetTimeIntervalSize(schedulerViewInfo.DaysView.TimeIntervalHeight, schedulerViewInfo.View, Height, this.timeSlotCount);
            var timingIndent = schedulerViewInfo.DaysView.TimeRulerWidth;
            var tappedDate = SelectionHelper.GetDayViewSelectedDate(position, schedulerViewInfo, this.visibleDates, this.visibleTimeRegions, this.Width, height, schedulerViewInfo.IsRTLLayout, timingIndent);
            // Disabled or unmatched slots are ignored, the same way as touch input.
            if (tappedDate == null || !SelectionHelper.CanSelectTimeSlot(tappedDate.Value, this.disabledDates, schedulerViewInfo.MinimumDateTime, schedulerViewInfo.MaximumDateTime, schedulerViewInfo.View, schedulerViewInfo.DaysView))
            {
                return;
            }

            this.dayViewInteraction.ClearAllDayAppointmentSelection();

            // Uses the same tap flag and interaction type as the default OnInteractionEvent tap,
            // without a resource.
            this.schedulerViewInfo.TriggerSchedulerInteractionEvent(true, 1, tappedDate, SchedulerElement.SchedulerCell);
            this.UpdateSelection(tappedDate);
        }

        /// <summary>
        /// Method to update visible time regions.
        /// </summary>
        private void UpdateVisibleTimeRegions()
        {
            this.visibleTimeRegions = TimeRegionHelper.GetVisbleTimeRegions(this.schedulerViewInfo.DaysView, this.visibleDates, this.schedulerViewInfo.FirstDayOfWeek, false);
            if (this.visibleTimeRegions != null && SchedulerViewHelper.IsHorizontalResourceViewMobile(schedulerViewInfo))
            {
                // In the mobile horizontal resource view, regions without resource ids are
                // dropped. Only regions listing the selected resource are kept.
                this.visibleTimeRegions.RemoveAll(a => a.ResourceIds == null);
                this.visibleTimeRegions.RemoveAll(a => a.ResourceIds != null && !a.ResourceIds.Contains(this.schedulerViewInfo.ResourceView.SelectedResourceId));
            }

            // The day view always gets the recalculated list, which may be null.
            this.dayView.UpdateVisibleTimeRegions(this.visibleTimeRegions);
        }

        /// <summary>
        /// A method to check the current time indicator visiblility.
        /// </summary>
        private void AddCurrentTimeIndicatorView()
        {
            // Adds the indicator when it is switched on. When it is switched off, the indicator is
            // removed and its handler is disconnected if it has a platform view.
            if (this.schedulerViewInfo.DaysView.ShowCurrentTimeIndicator)
            {
                base.Add(this.currentTimeIndicatorView);
            }
            else if (base.Contains(currentTimeIndicatorView))
            {
                base.Remove(this.currentTimeIndicatorView);
                if (this.currentTimeIndicatorView.Handler != null && this.currentTimeIndicatorView.Handler.PlatformView != null)
                {
                    this.currentTimeIndicatorView.Handler.DisconnectHandler();
                }
            }
        }

        /// <summary>
        /// updates the selection view zindexes.
        /// </summary>
        /// <param name="selectedAppointment">The selected appointment, if any.</param>
        /// <param name="isAppointmentView">Determines whether the view is appointment view or not.</param>
        private void UpdateSelectionViewsZIndex(SchedulerAppointment selectedAppointment = null, bool isAppointmentView = false)
        {
            if (selectedAppointment != null)
            {
                if (!isAppointmentView)
                {
                    // With an appointment selected, the selection view goes on top, so the
                    // highlight around the appointment is drawn over it.
                    this.selectionView.ZIndex = this.Children.Count - 1;
                }
            }
            else
            {
                if (!isAppointmentView)
                {
                    this.selectionView.ZIndex = -1;
                }
            }
        }

        #endregion
    }
}
