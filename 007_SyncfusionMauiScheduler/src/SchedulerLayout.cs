using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// A layout of the scheduler that measures and arranges its children itself, through
    /// LayoutMeasure and LayoutArrangeChildren.
    /// </summary>
    internal abstract class SchedulerLayout : Layout
    {
        /// <summary>
        /// Measures the children and returns the size the layout takes.
        /// </summary>
        internal abstract Size LayoutMeasure(double widthConstraint, double heightConstraint);

        /// <summary>
        /// Arranges the children within the bounds.
        /// </summary>
        internal abstract Size LayoutArrangeChildren(Rect bounds);

        protected override ILayoutManager CreateLayoutManager()
        {
            return new SchedulerLayoutManager(this);
        }
    }

    /// <summary>
    /// Hands a scheduler layout's measure and arrange to its own methods.
    /// </summary>
    internal class SchedulerLayoutManager : LayoutManager
    {
        private readonly SchedulerLayout layout;

        internal SchedulerLayoutManager(SchedulerLayout layout) : base(layout)
        {
            this.layout = layout;
        }

        public override Size Measure(double widthConstraint, double heightConstraint)
        {
            return layout.LayoutMeasure(widthConstraint, heightConstraint);
        }

        public override Size ArrangeChildren(Rect bounds)
        {
            return layout.LayoutArrangeChildren(bounds);
        }
    }

    /// <summary>
    /// The base of the scheduler's drawn views; on Android it also sees each touch dispatched to it.
    /// </summary>
    internal class SchedulerViewExt : SfView
    {
#if ANDROID
        /// <summary>
        /// Called when a touch event is dispatched to the view.
        /// </summary>
        internal virtual void DispatchTouchEvent(Android.Views.MotionEvent e)
        {
        }
#endif
    }

    /// <summary>
    /// The header's text label.
    /// </summary>
    internal class SchedulerLabel : Label
    {
    }

    /// <summary>
    /// The stack that holds the header's text, date picker button and week number.
    /// </summary>
    internal class SchedulerHeaderStackLayout : StackLayout
    {
    }

    /// <summary>
    /// What a header template binds to: the dates and text of the header.
    /// </summary>
    public class SchedulerHeaderDetails
    {
        /// <summary>
        /// Gets the first date the header covers.
        /// </summary>
        public DateTime StartDate { get; internal set; }

        /// <summary>
        /// Gets the last date the header covers.
        /// </summary>
        public DateTime EndDate { get; internal set; }

        /// <summary>
        /// Gets the header's text.
        /// </summary>
        public string Text { get; internal set; } = string.Empty;

        /// <summary>
        /// Gets the week number of the first date.
        /// </summary>
        public int WeekNumber { get; internal set; }

        /// <summary>
        /// Gets the views the header lets the user switch between.
        /// </summary>
        public SchedulerViews AllowedViews { get; internal set; }
    }
}
