/*
 * Draws a free text annotation's view and, when it is selected, adds a dashed selection rectangle
 * with eight round resize handles. The view ignores touch input. OnDraw lets the base class paint
 * first and then draws the selection graphics over it. The outline and handle sizes are derived
 * from OriginalScale.
 */
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.Core.Annotations;
using Syncfusion.Maui.Core.Primitives;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a FreeTextView that extends an InteractiveGraphicsView to support interactive graphics within a PDF viewer.
    /// </summary>
    internal class FreeTextView : InteractiveGraphicsView
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FreeTextView"/> class.
        /// </summary>
        internal FreeTextView()
        {
            // Touches pass through this view to whatever lies beneath it, so the view only draws
            // and never handles gestures itself.
            this.InputTransparent = true;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Handles the drawing of the graphics view.
        /// </summary>
        /// <param name="canvas">Canvas object used to draw.</param>
        /// <param name="dirtyRect">Bounds of the graphics view.</param>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            // The base drawing comes first so that the selection outline and handles are painted
            // on top of it.
            base.OnDraw(canvas, dirtyRect);

            // Code to Draw Border
            if (this.IsSelected)
                this.DrawSelectionBorder(canvas);
        }

        /// <summary>
        /// Draws the border and resizing handles when the shape is selected.
        /// </summary>
        /// <param name="canvas">The canvas used for drawing.</param>
        protected override void DrawSelectionBorder(ICanvas canvas)
        {
            // scale is OriginalScale clamped to at least 1. The sizes below are divided by it so
            // that zooming in does not enlarge them.
            float scale = 1;
            if (this.OriginalScale > 1)
                scale = this.OriginalScale;
            else
                scale = 1;

            canvas.Alpha = 1f;
            canvas.StrokeColor = SelectorColor;
            // Above 1 the division and the multiplication cancel out. At OriginalScale 2 the
            // stroke is (T / 2) * 2 = T, the constant thickness. At OriginalScale 0.5, scale is 1,
            // so the stroke shrinks to T * 0.5.
            float selectedBorderThickness = (AnnotationConstants.SelectionBorderThickness / scale);
            canvas.StrokeSize = selectedBorderThickness * this.OriginalScale;
            float margin = AnnotationConstants.SelectionBorderMargin;

            // Each edge of the outline is inset by the margin minus the border thickness. If the
            // thickness exceeds the margin, the inset is negative and the outline extends past the
            // view.
            float marginX, marginY;
            if (this.OriginalScale >= 1)
            {
                marginX = (margin) - selectedBorderThickness;
                marginY = (margin) - selectedBorderThickness;
            }
            else
            {
                marginX = margin - selectedBorderThickness;
                marginY = margin - selectedBorderThickness;
            }

            // The inset is subtracted from both sides, which keeps the rectangle centered. For
            // example, a view 100 wide with marginX 4 gives X 4 and width 92.
            float width = (float)(this.Width - 2 * marginX);
            float height = (float)(this.Height - 2 * marginY);
            RectF pathBounds = new RectF(marginX, marginY, width, height);

            // The outline uses two-unit dashes and gaps. The pattern is cleared again before the
            // handles are drawn, so their rings are solid.
            canvas.StrokeDashPattern = new float[] { 2, 2 };
            canvas.DrawRectangle(pathBounds.X, pathBounds.Y, pathBounds.Width, pathBounds.Height);

            // Code to draw bubbles
            canvas.FillColor = SelectorColor;
            // Handles are filled with the selector color and ringed in white, and the ring gets
            // thinner as scale grows.
            canvas.StrokeSize = 2 / scale;
            canvas.StrokeColor = Colors.White;
            canvas.StrokeDashPattern = null;

            float bubbleSize;
            if (this.OriginalScale >= 1)
            {
                bubbleSize = InteractiveGraphicsView.BubbleSize;
            }
            else
                bubbleSize = InteractiveGraphicsView.BubbleSize / scale;

            // Each handle is filled and then outlined, offset by half its size so the circle is
            // centered on its anchor. The first four anchors are the corners; the last four are
            // the midpoints of the left, top, bottom and right edges.
            canvas.FillEllipse(pathBounds.X - bubbleSize / 2, pathBounds.Y - bubbleSize / 2, bubbleSize, bubbleSize);
            canvas.DrawEllipse(pathBounds.X - bubbleSize / 2, pathBounds.Y - bubbleSize / 2, bubbleSize, bubbleSize);

            canvas.FillEllipse(pathBounds.Right - bubbleSize / 2, pathBounds.Y - bubbleSize / 2, bubbleSize, bubbleSize);
            canvas.DrawEllipse(pathBounds.Right - bubbleSize / 2, pathBounds.Y - bubbleSize / 2, bubbleSize, bubbleSize);

            canvas.FillEllipse(pathBounds.X - bubbleSize / 2, pathBounds.Bottom - bubbleSize / 2, bubbleSize, bubbleSize);
            canvas.DrawEllipse(pathBounds.X - bubbleSize / 2, pathBounds.Bottom - bubbleSize / 2, bubbleSize, bubbleSize);

            canvas.FillEllipse(pathBounds.Right - bubbleSize / 2, pathBounds.Bottom - bubbleSize / 2, bubbleSize, bubbleSize);
            canvas.DrawEllipse(pathBounds.Right - bubbleSize / 2, pathBounds.Bottom - bubbleSize / 2, bubbleSize, bubbleSize);

            canvas.FillEllipse(pathBounds.X - bubbleSize / 2, pathBounds.Center.Y - bubbleSize / 2, bubbleSize, bubbleSize);
            canvas.DrawEllipse(pathBounds.X - bubbleSize / 2, pathBounds.Center.Y - bubbleSize / 2, bubbleSize, bubbleSize);

            canvas.FillEllipse(pathBounds.Center.X - bubbleSize / 2, pathBounds.Y - bubbleSize / 2, bubbleSize, bubbleSize);
            canvas.DrawEllipse(pathBounds.Center.X - bubbleSize / 2, pathBounds.Y - bubbleSize / 2, bubbleSize, bubbleSize);

            canvas.FillEllipse(pathBounds.Center.X - bubbleSize / 2, pathBounds.Bottom - bubbleSize / 2, bubbleSize, bubbleSize);
            canvas.DrawEllipse(pathBounds.Center.X - bubbleSize / 2, pathBounds.Bottom - bubbleSize / 2, bubbleSize, bubbleSize);

            canvas.FillEllipse(pathBounds.Right - bubbleSize / 2, pathBounds.Center.Y - bubbleSize / 2, bubbleSize, bubbleSize);
            canvas.DrawEllipse(pathBounds.Right - bubbleSize / 2, pathBounds.Center.Y - bubbleSize / 2, bubbleSize, bubbleSize);
        }

        #endregion
    }
}
