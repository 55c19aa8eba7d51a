using Microsoft.Maui;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.NavigationDrawer;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Platform;
using PointerEventArgs = Syncfusion.Maui.Core.Internals.PointerEventArgs;
using TapEventArgs = Syncfusion.Maui.Core.Internals.TapEventArgs;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
	/// Provides a behavior for vertical stack layout.
	/// </summary>
    /// <remarks>
    /// A vertical stack layout can contain navigation header of Navigation drawer and calendar.
    /// </remarks>
    internal class SchedulerVerticalStackLayout : SchedulerViewExt, ITapGestureListener, IKeyboardListener, ITouchListener
    {
        /// <summary>
        /// Represents the height of the header.
        /// </summary>
        private double headerHeight;

        /// <summary>
        /// Represents the width of the resource header.
        /// </summary>
        private double resourceWidth;

        /// <summary>
        /// Represents whether the control supports right to left layout.
        /// </summary>
        private bool isRTLLayout;

        /// <summary>
        /// Represents the schedulerViewInfo used to SchedulerVerticalStackLayout. 
        /// </summary>
        private ISchedulerViewInfo schedulerViewInfo;

        /// <summary>
        /// Represents the isTapped used when layout only tapped. 
        /// </summary>
        private bool isViewLayoutTapped;

        /// <summary>
        /// Represents whether the current key press was already handled on preview key-down.
        /// </summary>
        private bool isPreviewKeyDownProcessed;

        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerVerticalStackLayout"/> class.
        /// </summary>
        /// <param name="height">Height of a header</param>
        /// <param name="schedulerViewInfo">schedulerViewInfo</param>
        internal SchedulerVerticalStackLayout(double height, ISchedulerViewInfo schedulerViewInfo)
        {
            headerHeight = height;
            // Layout always stays left to right; right-to-left placement is done by hand in
            // ArrangeContent through isRTLLayout.
            FlowDirection = FlowDirection.LeftToRight;
            this.schedulerViewInfo = schedulerViewInfo;
            this.AddKeyboardListener(this);
            this.AddGestureListener(this);
            this.AddTouchListener(this);
            // Losing focus clears header button focus so a header button does not stay highlighted
            // once focus leaves the scheduler.
            this.Unfocused += OnVerticalStackLayoutUnfocused;
        }

        /// <summary>
        /// Gets a boolean indicating whether the stack layout can receive focus.
        /// </summary>
        bool IKeyboardListener.CanBecomeFirstResponder
        {
            // Returning true lets the layout take keyboard focus, which is needed for the key-down
            // callbacks below.
            get { return true; }
        }

        /// <summary>
        /// Called when the stack layout has a key-up event.
        /// Released the Key.
        /// </summary>
        /// <param name="e">Event arguments</param>
        void IKeyboardListener.OnKeyUp(KeyEventArgs e)
        {
            isPreviewKeyDownProcessed = false;
        }

        /// <summary>
        /// Called when the stack layout has a key-down event.
        /// </summary>
        /// <param name="e">Event arguments</param>
        void IKeyboardListener.OnKeyDown(KeyEventArgs e)
        {
            // Key-down and preview key-down both go to the same handler, so a key already handled
            // on preview key-down is skipped here.
            if (isPreviewKeyDownProcessed)
            {
                isPreviewKeyDownProcessed = false;
                return;
            }

            schedulerViewInfo.ProcessKeyDown(e);
        }

        /// <summary>
        /// Called when the stack layout has a preview key-down event.
        /// </summary>
        /// <param name="e">Event arguments</param>
        void IKeyboardListener.OnPreviewKeyDown(KeyEventArgs e)
        {
            isPreviewKeyDownProcessed = true;
            schedulerViewInfo.ProcessKeyDown(e);
        }

        /// <summary>
        /// Called when the stack layout is touched.
        /// </summary>
        /// <param name="e">Event arguments</param>
        void ITouchListener.OnTouch(PointerEventArgs e)
        {
            // Only the release ends a drag, so press and move events are ignored here.
            if (e.Action != PointerActions.Released)
            {
                return;
            }

            var dragAndDropController = this.schedulerViewInfo.DragAndDropController;
            // A drop is processed only while an appointment is being dragged, so a plain release
            // does nothing.
            if (AppointmentsViewHelper.IsAppointmentDragging(dragAndDropController))
                dragAndDropController?.ProcessOnDrop();
        }

        /// <summary>
        /// Called when the stack layout is tapped.
        /// </summary>
        /// <param name="e">Event arguments</param>
        void ITapGestureListener.OnTap(TapEventArgs e)
        {
            // A tap below the header counts as a view tap; IsHeaderFocussed reports the opposite
            // flag.
            isViewLayoutTapped = e.TapPoint.Y >= headerHeight;
            schedulerViewInfo.RemoveHeaderButtonFocus();
            var assistiveViewControl = Children.FirstOrDefault(child => child is AssistViewControlView assistView && assistView.IsVisible);

            // While a visible assist view is open, focus is not taken, so input stays with the
            // assist view.
            if (assistiveViewControl != null) return;
            // Focus is requested after a short delay so it lands after the tap has been handled.
            SetFocus(10);
        }

#if ANDROID
        /// <summary>
        /// Called when a touch event is dispatched to the stack layout.
        /// </summary>
        /// <param name="e">Event arguments</param>
        internal override void DispatchTouchEvent(Android.Views.MotionEvent e)
        {
            // On Android the up action ends the drag and completes the drop, as OnTouch does for a
            // release.
            if (e == null || e.ActionMasked != Android.Views.MotionEventActions.Up)
            {
                return;
            }

            var dragAndDropController = this.schedulerViewInfo.DragAndDropController;
            if (AppointmentsViewHelper.IsAppointmentDragging(dragAndDropController))
                dragAndDropController?.ProcessOnDrop();
        }
#endif

        /// <summary>
        /// Called when the layout measuring the view or arranging the view based on header height.
        /// </summary>
        /// <param name="height">Height of a header.</param>
        internal void UpdateHeaderHeight(double height)
        {
            headerHeight = height;
            InvalidateContent();
        }
        /// <summary>
        /// Called when the layout is changed.
        /// </summary>
        /// <param name="width">Width of a resource header.</param>
        internal void UpdateResourceHeaderWidth(double width)
        {
            resourceWidth = width;

            // Before the first layout pass the size is zero, so re-measuring would do nothing
            // useful and is skipped.
            if (Width > 0 && Height > 0)
            {
                InvalidateContent();
            }
        }

        /// <summary>
        /// Update the scheduler content with measure and arrange.
        /// </summary>
        internal void InvalidateContent()
        {
            MeasureContent(Width, Height);
            ArrangeContent(new Rect(0, 0, Width, Height));
        }

        /// <summary>
        /// Update flow direction
        /// </summary>
        internal void UpdateFlowDirection(bool isRTL)
        {
            this.isRTLLayout = isRTL;

            foreach (var child in this.Children)
            {
                if (child is DropDownLayout dropDownLayout)
                {
                    SchedulerViewHelper.InvalidateMeasure(dropDownLayout);
                    // Only the first drop-down layout is re-measured; its layout depends on the
                    // flow direction.
                    break;
                }
            }
        }

        /// <summary>
        /// To check whether header is focussed.
        /// </summary>
        /// <returns>Returns true if header layout is tapped</returns>
        internal bool IsHeaderFocussed()
        {
            // This is true until the first tap below the header, so before any tap the header
            // counts as focused.
            return !this.isViewLayoutTapped;
        }

        /// <summary>
        /// Called while handler is disconnected to remove focus events
        /// </summary>
        internal void RemoveHandler()
        {
            this.Unfocused -= OnVerticalStackLayoutUnfocused;
            this.RemoveGestureListener(this);
            this.RemoveKeyboardListener(this);
            this.RemoveTouchListener(this);
        }

        /// <summary>
        /// Set focus to the scheduler
        /// </summary>
        /// <param Name="delay">Duration for the delay.</param>
        async internal void SetFocus(int delay)
        {
            // The method is async void, so callers cannot await it and any exception is not seen
            // by them.
            await Task.Delay(delay);
            Focus();
        }
        #region Layout Methods
        /// <summary>
        /// Called when the stack layout content is measured to set the heights of each element.
        /// </summary>
        /// <param Name="widthConstraint">Width Constraints.</param>
        /// <param Name="heightConstraint">Height Constraints.</param>
        /// <returns>Returns the size of stack layout.</returns>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            // An unbounded constraint is treated as zero so an infinite size is never passed down
            // to children.
            var width = double.IsFinite(widthConstraint) ? widthConstraint : 0;
            var height = double.IsFinite(heightConstraint) ? heightConstraint : 0;

            // The width is clamped at zero; for example a width of 300 with a resource width of
            // 400 gives a view width of 0, not -100.
            var viewWidth = width > resourceWidth ? width - resourceWidth : 0;
            var viewHeight = height > headerHeight ? height - headerHeight : 0;
            var monthVerticalMonthViewHeaderHeight = 0d;

            if (this.schedulerViewInfo.View == SchedulerView.Month && this.schedulerViewInfo.MonthView.NavigationDirection == SchedulerMonthNavigationDirection.Vertical)
            {
                monthVerticalMonthViewHeaderHeight = SchedulerViewHelper.GetViewHeaderHeight(
                                                                                this.schedulerViewInfo.View,
                                                                                this.schedulerViewInfo.MonthView.ViewHeaderSettings.Height);
                // In a vertical month view the view header sits above the snap layout, so its
                // height is taken from the view area.
                viewHeight = Math.Max(0, viewHeight - monthVerticalMonthViewHeaderHeight);
            }

            foreach (var child in Children)
            {
                if (child is HeaderLayout)
                {
                    child.Measure(width, headerHeight);
                }
                else if (child is CustomSnapLayout)
                {
                    child.Measure(viewWidth, viewHeight);
                }
                else if (child is AgendaScrollView)
                {
                    child.Measure(width, viewHeight);
                }
                else if (child is VerticalMonthViewHeader)
                {
                    child.Measure(width, monthVerticalMonthViewHeaderHeight);
                }
                else if (child is DropDownLayout)
                {
                    child.Measure(width, height);
                }
                else if (child is ResourceHeaderControl)
                {
                    child.Measure(resourceWidth, viewHeight);
                }
                else if (child is NavigationHeader)
                {
                    child.Measure(width, ResourceViewHelper.GetResourceHeaderHeight(this.schedulerViewInfo.ResourceView.ResourceHeaderHeight));
                }
                else if (child is SfNavigationDrawer)
                {
                    // This reduces the shared viewHeight, so any child measured after the drawer
                    // gets the reduced height.
                    viewHeight = viewHeight - ResourceViewHelper.GetResourceHeaderHeight(this.schedulerViewInfo.ResourceView.ResourceHeaderHeight);
                    child.Measure(width, viewHeight);
                }
                else if (child is CalendarDropDownLayout)
                {
                    child.Measure(width, height);
                }
                else if (child is AssistViewControlView assistView)
                {
                    assistView.MeasureView(width, height);
                }
                else if (child is SfButtonView sfbutton)
                {
                    sfbutton.MeasureView(width, height);
                }
                else if (child is View)
                {
                    child.Measure(width, height);
                }
            }

            return new Size(width, height);
        }

        /// <summary>
        /// Called when the stack layout is arranged with the given size and bounds.
        /// </summary>
        /// <param Name="bounds">Contains the bounds to arrange.</param>
        /// <returns>Returns the size of a stack layout.</returns>
        protected override Size ArrangeContent(Rect bounds)
        {
            var width = bounds.Width;
            var height = bounds.Height;
            // The top edge is stored under the name left and used as the vertical start of every
            // child.
            var left = bounds.Top;
            // Unlike MeasureContent this is not clamped and can go negative when the resource
            // panel is wider than the bounds.
            var viewWidth = width - resourceWidth;
            var monthVerticalMonthViewHeaderHeight = 0d;

            if (this.schedulerViewInfo.View == SchedulerView.Month && this.schedulerViewInfo.MonthView.NavigationDirection == SchedulerMonthNavigationDirection.Vertical)
            {
                monthVerticalMonthViewHeaderHeight = SchedulerViewHelper.GetViewHeaderHeight(
                    this.schedulerViewInfo.View,
                    this.schedulerViewInfo.MonthView.ViewHeaderSettings.Height);
            }

            foreach (View child in Children)
            {
                if (child is HeaderLayout)
                {
                    AbsoluteLayout.SetLayoutBounds(child, new Rect(bounds.Left, left, width, headerHeight));
                }
                else if (child is SfNavigationDrawer)
                {
                    var calendarHeaderHeight = ResourceViewHelper.GetResourceHeaderHeight(this.schedulerViewInfo.ResourceView.ResourceHeaderHeight);
                    AbsoluteLayout.SetLayoutBounds(child, new Rect(0, left + headerHeight + calendarHeaderHeight, width, height - headerHeight - calendarHeaderHeight));
                }
                else if (child is NavigationHeader)
                {
                    AbsoluteLayout.SetLayoutBounds(child, new Rect(0, left + headerHeight, width, ResourceViewHelper.GetResourceHeaderHeight(this.schedulerViewInfo.ResourceView.ResourceHeaderHeight)));
                }
                else if (child is CustomSnapLayout)
                {
                    // In right-to-left layout the resource panel moves to the right, so the view
                    // starts at the left edge instead.
                    double viewLeft = isRTLLayout ? bounds.Left : bounds.Left + resourceWidth;
                    AbsoluteLayout.SetLayoutBounds(child, new Rect(viewLeft, left + headerHeight + monthVerticalMonthViewHeaderHeight, viewWidth, height - headerHeight - monthVerticalMonthViewHeaderHeight));
                }
                else if (child is VerticalMonthViewHeader)
                {
                    double viewLeft = isRTLLayout ? bounds.Left : bounds.Left + resourceWidth;
                    AbsoluteLayout.SetLayoutBounds(child, new Rect(viewLeft, left + headerHeight, viewWidth, monthVerticalMonthViewHeaderHeight));
                }
                else if (child is AgendaScrollView)
                {
                    AbsoluteLayout.SetLayoutBounds(child, new Rect(bounds.Left, left + headerHeight, width, height - headerHeight));
                }
                else if (child is DropDownLayout)
                {
                    AbsoluteLayout.SetLayoutBounds(child, new Rect(bounds.Left, left, width, height));
                }
                else if (child is ResourceHeaderControl)
                {
                    // In right-to-left layout the resource panel is placed after the view width;
                    // for example a width of 500 with a resource width of 100 puts it at x = 400.
                    double viewLeft = isRTLLayout ? bounds.Left + viewWidth : bounds.Left;
                    AbsoluteLayout.SetLayoutBounds(child, new Rect(viewLeft, left + headerHeight, resourceWidth, height - headerHeight));
                }
                else if (child is CalendarDropDownLayout)
                {
                    AbsoluteLayout.SetLayoutBounds(child, new Rect(bounds.Left, left, width, height));
                }
                else if (child is AssistViewControlView assistView)
                {
                    assistView.ArrangeView(bounds);
                }
                else if (child is SfButtonView sfButton)
                {
                    // The button gets the flow direction before it is arranged so its position
                    // matches the current layout.
                    sfButton.UpdateFlowDirection(isRTLLayout);
                    sfButton.ArrangeView(bounds);
                }
                else if (child != null)
                {
                    AbsoluteLayout.SetLayoutBounds(child, new Rect(bounds.Left, left, width, height));
                }
            }
            return base.ArrangeContent(bounds);
        }
        #endregion

        #region Event handling methods
        /// <summary>
        /// Called when scheduler lost focus.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">event arguments.</param>
        private void OnVerticalStackLayoutUnfocused(object? sender, FocusEventArgs e)
        {
            this.schedulerViewInfo.RemoveHeaderButtonFocus();
        }
        #endregion
    }
}
