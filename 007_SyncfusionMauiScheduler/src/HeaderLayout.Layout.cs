/*
 * Sizes and positions the header's children and draws its bottom border. MeasureContent and
 * ArrangeContent take the same allowances out of the available width. Shown arrows take 70 for two
 * 35-unit buttons, plus another 35 and a platform before-padding, and a non-empty allowed views
 * list takes 35. The rest goes to the header text stack. The allowed-views button row starts after
 * the arrows, the widest month text and the week number, and fills the remaining width. With a
 * header template, the one template view gets the full bounds instead. GetVerticalPadding defines
 * the text band that the arrows and buttons are centred in.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.Core;

#pragma warning disable SA1649 // File name should match first type name
namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Helper class to perform content and decoration layout operations.
    /// </summary>
    internal partial class HeaderLayout
    {
        #region Override methods
        /// <summary>
        /// Method to arrange the Header layout children.
        /// </summary>
        /// <param name="bounds">header layout bounds.</param>
        /// <returns>Bounds.</returns>
        protected override Size ArrangeContent(Rect bounds)
        {
            // Starts from the full width, and the reserved space below is removed from it; what is
            // left becomes the width of the header text stack.
            double width = bounds.Width;
            double arrowWidth = 35;
            double arrowSpacingWidth = 0;
            double PopupButtonWidth = 35;
            double arrowBeforePadding = 0;
            if (ShowNavigationArrows)
            {
                SchedulerViewHelper.EnableLiquidGlassEffect(headerInfo);
                arrowSpacingWidth = 0;
                // Example with a 400-wide header and a before-padding of 0: the two arrow buttons
                // take 70, the next step reserves another 35 (leaving 295), and a non-empty
                // allowed views list takes 35 more, leaving 260 for the text stack.
                arrowSpacingWidth += 2 * arrowWidth;
                width -= arrowSpacingWidth;
                width -= arrowWidth;
                SchedulerViewHelper.EnableLiquidGlassEffect(headerInfo);
                width -= 0;
                // The before-padding insets the arrows from the leading edge, so it is also taken
                // out of the text width.
                arrowBeforePadding = SchedulerViewHelper.GetHeaderArrowBeforePadding();
                width -= arrowBeforePadding;
            }
            // An empty or null allowed views list reserves nothing here.
            if (allowedViews != null && allowedViews.Count > 0)
            {
                width -= PopupButtonWidth;
            }

            bool isRTL = headerInfo.IsRTLLayout;
            double xPosition;
            // padding is the total vertical space outside the text band, and halving it gives the
            // top offset that centres the band; GetVerticalPadding shows a worked example.
            double padding = GetVerticalPadding();
            double textLayoutheight = bounds.Height - padding;
            padding = padding / 2;

            foreach (var child in Children)
            {
                //If HeaderTemplate is not null it holds the template view, so we are arranging FullRect
                if (headerInfo.HeaderView.HeaderTemplate != null)
                {
                    // The template view covers the whole header, so none of the built-in children
                    // are positioned.
                    child.Arrange(new Rect(bounds.Left, bounds.Top, bounds.Width, bounds.Height));
                }
                else
                {
                    if (child == navigationArrows && ShowNavigationArrows)
                    {
                        // In RTL the arrows sit against the right edge, inset by the
                        // before-padding; otherwise they sit at the before-padding from the left.
                        xPosition = isRTL ? bounds.Width - arrowSpacingWidth - arrowBeforePadding : arrowBeforePadding;
                        child.Arrange(new Rect(xPosition, padding, arrowSpacingWidth, textLayoutheight));
                    }
                    else if (child == headerTextLayout)
                    {
                        // The text stack follows the arrows and mirrors in RTL so that its right
                        // edge sits just inside them. It uses the full header height rather than
                        // the text band.
                        xPosition = isRTL ? bounds.Width - arrowSpacingWidth - width - arrowBeforePadding : arrowSpacingWidth + arrowBeforePadding;
                        child.Arrange(new Rect(xPosition, 0, width, bounds.Height));
                    }
                    else if (child == headerAllowedResponsiveView)
                    {
                        // The week number allowance is a quarter of the text width, capped at 75,
                        // matching what MeasureHeaderTextLayout gave the week number border.
                        var weekNumberViewWidth = weekNumberView == null ? 0 : GetMaximumWeekNumberWidth(width);
                        // The row starts after the widest month text rather than the current text,
                        // so it does not move when the month changes. In RTL it starts at 0 but
                        // keeps the same width.
                        xPosition = isRTL ? 0 : arrowSpacingWidth + maximumHeaderTextWidth + weekNumberViewWidth + arrowBeforePadding;
                        // The y value centres the 28-unit button row in the text band. With a band
                        // of 30 at a top offset of 10, y is 10 + (30 - 28) / 2 = 11.
                        child.Arrange(new Rect(xPosition, padding + ((textLayoutheight - HEADER_BUTTON_SIZE) / 2), bounds.Width - (arrowSpacingWidth + maximumHeaderTextWidth + weekNumberViewWidth + arrowBeforePadding), HEADER_BUTTON_SIZE));
                    }
                }
            }

            // The header always claims exactly the bounds it was given.
            return bounds.Size;
        }

        /// <summary>
        /// Draws a line along the bottom edge of the control.
        /// </summary>
        /// <param name="canvas">The ICanvas instance used for drawing</param>
        /// <param name="dirtyRect">The RectF structure defining the area to be redrawn</param>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            base.OnDraw(canvas, dirtyRect);

            canvas.SaveState();
            canvas.StrokeSize = 1;
            canvas.StrokeColor = SchedulerViewHelper.BrushToColorConverter(headerInfo.CellBorderBrush);
            // The one-unit line is drawn along the bottom row of the dirty rectangle, in the cell
            // border colour, above the children.
            canvas.DrawLine(dirtyRect.X, dirtyRect.Height - 1, dirtyRect.Width, dirtyRect.Height - 1);
        }

        /// <summary>
        /// Method to measure the header layout.
        /// </summary>
        /// <param name="widthConstraint">Layout width.</param>
        /// <param name="heightConstraint">Layout height.</param>
        /// <returns>Size.</returns>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            // Infinite constraints become 0. MeasureHeaderTextLayout then returns early, and the
            // reported size is 0 in that direction.
            var containerWidth = double.IsFinite(widthConstraint) ? widthConstraint : 0;
            var containerHeight = double.IsFinite(heightConstraint) ? heightConstraint : 0;


            double width = containerWidth;
            double height = containerHeight;
            double padding = GetVerticalPadding();
            double textLayoutheight = height - padding;

            double arrowWidth = 35;
            double arrowSpacingWidth = 0;

            //If HeaderTemplate is not null it holds the template view, so we are measuring the full size
            if (headerInfo.HeaderView.HeaderTemplate != null)
            {
                // A template header has a single child, and it is measured against the whole
                // container.
                if (Children.Count > 0)
                {
                    ((View)Children[0]).Measure(containerWidth, containerHeight);
                }
            }
            else
            {
                double arrowBeforePadding = 0;
                if (ShowNavigationArrows)
                {
                    // The arrows are only measured when the view exists. The before-padding and
                    // the extra 35 are subtracted whenever arrows are enabled, while
                    // arrowSpacingWidth stays 0 if the view is null.
                    if (navigationArrows != null)
                    {
                        SchedulerViewHelper.EnableLiquidGlassEffect(headerInfo);
                        arrowSpacingWidth = 0;
                        arrowSpacingWidth += 2 * arrowWidth;
                        width -= arrowSpacingWidth;

                        navigationArrows.Measure(arrowSpacingWidth, textLayoutheight);
                    }

                    arrowBeforePadding = SchedulerViewHelper.GetHeaderArrowBeforePadding();
                    width -= arrowBeforePadding;
                    width -= arrowWidth;
                    SchedulerViewHelper.EnableLiquidGlassEffect(headerInfo);
                    width -= 0;
                }

                // The date picker's drop arrow needs room beside the text, so its padding is taken
                // out of the text width during measuring.
                if (CanShowDatePickerButton())
                {
                    width -= SchedulerViewHelper.GetHeaderTextAndDropArrowPadding();
                }

                if (allowedViews != null && allowedViews.Count > 0)
                {
                    width -= arrowWidth;
                }

                // The text stack, together with its label or popup and week number border, is
                // measured with the width left after all reservations.
                MeasureHeaderTextLayout(width, containerHeight);

                if (headerAllowedResponsiveView != null)
                {
                    var weekNumberViewWidth = weekNumberView == null ? 0 : GetMaximumWeekNumberWidth(width);
                    // The allowed-views row is measured against the original width constraint
                    // minus what precedes it, and at the fixed 28-unit button height.
                    headerAllowedResponsiveView.Measure(widthConstraint - (arrowSpacingWidth + maximumHeaderTextWidth + weekNumberViewWidth + arrowBeforePadding), HEADER_BUTTON_SIZE);
                }
            }
            // The measured size is always the container size, never a size derived from the
            // children.
            return new(containerWidth, containerHeight);
        }

        /// <inheritdoc/>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Any size change closes an open calendar popup, so it is not left placed against
            // stale bounds.
            headerInfo.CloseCalendarView();
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Gets the vertical padding of the header based on the header height and text size.
        /// </summary>
        /// <returns>The vertical padding.</returns>
        private double GetVerticalPadding()
        {
            // The text band is the font size plus 16, capped at the header height, so the padding
            // is never negative. Example: font size 14 gives 30; a 50-high header gets padding 20,
            // and a 24-high header caps the band to 24, giving padding 0.
            double textHeight = headerInfo.HeaderView.TextStyle.FontSize + 16;
            textHeight = headerInfo.HeaderView.Height > textHeight ? textHeight : headerInfo.HeaderView.Height;
            return headerInfo.HeaderView.Height - textHeight;
        }
        #endregion
    }
}
