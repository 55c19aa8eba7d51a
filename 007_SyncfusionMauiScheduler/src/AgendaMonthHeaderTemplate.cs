/*
 * Lays out child views for an agenda month header at the month header height. LayoutMeasure
 * measures each child at the available width and that height. LayoutArrangeChildren then stretches
 * each child over the full bounds from the origin, so the children overlap.
 */
using System;
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.Scheduler
{
    internal class AgendaMonthHeaderTemplate : SchedulerLayout
    {
        #region Constructor

        internal AgendaMonthHeaderTemplate(IAgendaViewInfo agendaViewInfo, DateTime date)
        {
            this.agendaViewInfo = agendaViewInfo;
            Date = date;
        }

        #endregion

        #region Internal fields

        internal DateTime Date;

        #endregion
        #region Private fields

        private IAgendaViewInfo agendaViewInfo;

        #endregion
        #region Overrides

        /// <inheritdoc/>
        internal override Size LayoutArrangeChildren(Rect bounds)
        {
            foreach (var child in Children)
            {
                // Each child gets the same rectangle at (0,0), filling the whole header.
                child.Arrange(new Rect(0, 0, bounds.Width, bounds.Height));
            }

            return bounds.Size;
        }

        /// <inheritdoc/>
        internal override Size LayoutMeasure(double width, double height)
        {
            // An unbounded width, such as infinity inside a horizontal scroller, becomes 0, so the
            // desired size stays finite.
            var itemWidth = double.IsFinite(width) ? width : 0;

            var itemHeight = agendaViewInfo.AgendaView.MonthHeaderSettings.Height;

            foreach (var child in Children)
            {
                child.Measure(itemWidth, itemHeight);
            }

            DesiredSize = new Size(itemWidth, itemHeight);
            return DesiredSize;
        }

        /// <inheritdoc/>
        protected override Microsoft.Maui.Layouts.ILayoutManager CreateLayoutManager()
        {
            // The layout manager is built around this layout.
            return new SchedulerLayoutManager(this);
        }

        #endregion
    }
}
