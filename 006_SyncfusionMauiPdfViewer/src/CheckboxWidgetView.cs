/*
 * Draws a PDF checkbox widget and changes its field when tapped. OnDraw reads the field on every
 * pass: it draws the border, works out whether this particular widget counts as checked, and if so
 * hands off to one shape helper chosen by the field's Style. OnTap writes the new state to the
 * field, using CheckedIndex for mutually exclusive groups and IsChecked otherwise. When the field
 * reports an IsChecked or CheckedIndex change, OnFieldPropertyChanged queues a redraw, so the view
 * keeps no checked state of its own.
 */
namespace Syncfusion.Maui.PdfViewer
{
    using Microsoft.Maui.Graphics;
    using Syncfusion.Pdf.Interactive;
    using System;

    /// <summary>
    /// Checkbox widget view that used to render checkbox field. 
    /// </summary>
    internal class CheckboxWidgetView : FormWidgetView
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckboxWidgetView"/> class.
        /// </summary>
        public CheckboxWidgetView(FormWidget widget) : base(widget)
        {

        }

        /// <summary>
        /// Raise Draw event.
        /// </summary>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            base.OnDraw(canvas, dirtyRect);

            var offsetX = (float)this.Bounds.Width / 2;
            var offsetY = (float)this.Bounds.Height / 2;

            PointF pointF = new(offsetX, offsetY);

            var checkbox = this.Widget as CheckBoxWidget;

            CheckboxFormField? field;
            
            if (checkbox != null && checkbox.Field is CheckboxFormField c)
            {
                field = c;
            }
            else
            {
                field = null;
            }

            if (field != null)
            {            
                // A zero border width falls back to a 1-unit black stroke so the box still shows.
                // Otherwise the widget's width is scaled by the page size multiplier, so a width
                // of 2 becomes 2 times the multiplier.
                var borderWidth = Widget.BorderWidth == 0 ? 1 : (float)(Widget.BorderWidth * AnnotationConstants.PageSizeMultiplier);

                canvas.StrokeColor = Widget.BorderWidth == 0 ? Colors.Black : Widget.BorderColor;
                canvas.StrokeSize = borderWidth;

                // Starting at 0.5 and shrinking each side by 1 keeps a 1-unit stroke inside the
                // view. On a 20×20 view the box spans 0.5 to 19.5.
                var offsetX1 = 0.5f;
                var offsetY1 = 0.5f;
                var width = (float)this.Bounds.Width - 1;
                var height = (float)this.Bounds.Height - 1;

                canvas.DrawRectangle(offsetX1, offsetY1, width, height);

                // Shapes are sized from the shorter side so they fit a non-square box. For 30×20
                // bounds, width is 29 and height is 19, so crossLength is 19.
                float crossLength = (float)Math.Min(width, height);

                var isChecked = field.IsChecked;

                // In a mutually exclusive group only the widget at CheckedIndex in FormWidgets
                // draws as checked. When CheckedIndex is -1, every widget falls back to the
                // field-level IsChecked.
                if (field.IsMutuallyExclusive && field.CheckedIndex != -1)
                    isChecked = Widget == field.FormWidgets[field.CheckedIndex];

                if (isChecked)
                {
                    // The mark stroke is 10% of the view width, for example 2 on a 20-wide box.
                    // Only the stroked shapes use it: the check, the cross and the square outline.
                    canvas.StrokeSize = (float)(this.Bounds.Width * 0.1);

                    // A style that matches none of these branches draws nothing, even when the box
                    // is checked.
                    if (field.Style == CheckBoxStyle.Check)
                    {
                        DrawCheck(canvas, offsetX1, offsetY1, crossLength, Widget.ForeColor);
                    }
                    else if (field.Style == CheckBoxStyle.Circle)
                    {
                        // The circle is centred on the view, and its radius is a quarter of the
                        // view width rather than of crossLength.
                        DrawCircle(canvas, pointF, (float)this.Bounds.Width / 4, Widget.ForeColor);
                    }
                    else if (field.Style == CheckBoxStyle.Cross)
                    {
                        DrawCross(canvas, offsetX1, offsetY1, crossLength, Widget.ForeColor);
                    }
                    else if (field.Style == CheckBoxStyle.Star)
                    {
                        DrawStar(canvas, offsetX1, offsetY1, crossLength, Widget.ForeColor);
                    }
                    else if (field.Style == CheckBoxStyle.Diamond)
                    {
                        DrawDiamond(canvas, offsetX1, offsetY1, crossLength, Widget.ForeColor);
                    }
                    else if (field.Style == CheckBoxStyle.Square)
                    {
                        DrawSquare(canvas, offsetX1, offsetY1, crossLength, Widget.ForeColor);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the circle.
        /// </summary>
        private void DrawCircle(ICanvas canvas, PointF center, float radius, Color color)
        {
            canvas.FillColor = color;
            canvas.FillCircle(center, radius);
        }

        /// <summary>
        /// Draws the check.
        /// </summary>
        private void DrawCheck(ICanvas canvas, float left, float top, float size, Color color)
        {
            // Ignores left, top and size and places the three points as fractions of the view
            // bounds. On a 24×24 view the path runs from about (4, 12) to (8, 18) to (18, 4).
            float crossOffsetX1 = (float)(this.Bounds.Width * 0.166);
            float crossOffsetY1 = (float)(this.Bounds.Height * 0.5);
            float crossOffsetX2 = (float)(this.Bounds.Width * 0.333);
            float crossOffsetY2 = (float)(this.Bounds.Height * 0.75);
            float crossOffsetX3 = (float)(this.Bounds.Width * 0.75);
            float crossOffsetY3 = (float)(this.Bounds.Height * 0.166);
            canvas.StrokeColor = color;
            var pathF = new PathF();
            pathF.MoveTo(crossOffsetX1, crossOffsetY1);
            pathF.LineTo(crossOffsetX2, crossOffsetY2);
            pathF.LineTo(crossOffsetX3, crossOffsetY3);
            canvas.DrawPath(pathF);
        }

        /// <summary>
        /// Draws the cross.
        /// </summary>
        private void DrawCross(ICanvas canvas, float left, float top, float size, Color color)
        {
            // The cross spans two-thirds of size and is offset by a quarter of that span. With
            // size 18, span is 12 and the start is 0.5 + 3 = 3.5, so both lines end at 15.5.
            float span = size / 1.5f;
            float startX = left + span / 4f;
            float startY = top + span / 4f;
            canvas.StrokeColor = color;
            canvas.DrawLine(startX, startY, startX + span, startY + span);
            canvas.DrawLine(startX, startY + span, startX + span, startY);
        }

        /// <summary>
        /// Draws the square.
        /// </summary>
        private void DrawSquare(ICanvas canvas, float left, float top, float size, Color color)
        {
            canvas.FillColor = color;
            // The square is half of size, offset by a quarter of size. Its outline uses the
            // StrokeColor left by OnDraw, which is the border color, not the fore color.
            var squareX = left + size / 4f;
            var squareY = top + size / 4f;
            canvas.FillRectangle(squareX, squareY, size / 2f, size / 2f);
            canvas.DrawRectangle(squareX, squareY, size / 2f, size / 2f);
        }

        /// <summary>
        /// Draws the star.
        /// </summary>
        private void DrawStar(ICanvas canvas, float left, float top, float size, Color color)
        {
            var span = size / 1.5f;
            var pointCount = 5;
            var centerX = left + size / 2f;
            var centerY = top + size / 2f;
            var angleOffset = 90.0f;
            var outerRadius = span / 2f;
            var innerRadius = outerRadius * 0.4f;
            var path = new PathF();
            // Ten vertices alternate between the outer radius and an inner radius of 40% of it, 36
            // degrees apart. Subtracting 90 degrees puts the first outer point straight above the
            // centre, since y grows downward. The factor 0.017453292 converts degrees to radians.
            for (var pointIndex = 0; pointIndex < pointCount * 2; pointIndex++)
            {
                var radius = pointIndex % 2 == 0 ? outerRadius : innerRadius;
                var angle = (float)(pointIndex * 360f / (2 * pointCount) - angleOffset) * 0.017453292f;
                var pointX = centerX + radius * (float)Math.Cos(angle);
                var pointY = centerY + radius * (float)Math.Sin(angle);
                if (pointIndex == 0)
                {
                    path.MoveTo(pointX, pointY);
                }
                else
                {
                    path.LineTo(pointX, pointY);
                }
            }

            path.Close();
            canvas.FillColor = color;
            canvas.FillPath(path);
        }

        /// <summary>
        /// Draws the diamond.
        /// </summary>
        private void DrawDiamond(ICanvas canvas, float left, float top, float size, Color color)
        {          
            var centerX = left + size / 2f;
            var centerY = top + size / 2f;
            // Both diagonals are two-thirds of size, centred at left plus half of size.
            var diagonalWidth = size / 1.5f;
            var diagonalHeight = size / 1.5f;
            var path = new PathF();
            var halfWidth = diagonalWidth / 2f;
            var halfHeight = diagonalHeight / 2f;
            path.MoveTo(centerX, centerY - halfHeight);
            path.LineTo(centerX + halfWidth, centerY);
            path.LineTo(centerX, centerY + halfHeight);
            path.LineTo(centerX - halfWidth, centerY);
            path.Close();
            canvas.FillColor = color;
            canvas.FillPath(path);
        }

        /// <summary>
        /// Triggers on field property changed. 
        /// </summary>
        internal override void OnFieldPropertyChanged(string propertyName)
        {
            base.OnFieldPropertyChanged(propertyName);
            // Only these two property names cause a redraw. The invalidate goes through
            // DispatcherUtils.Dispatch, so it is queued on the view's dispatcher instead of
            // running inside the notification.
            if (propertyName == "IsChecked" || propertyName == "CheckedIndex")
            {
                DispatcherUtils.Dispatch(this, () => { this.InvalidateDrawable(); });
            }
        }

        /// <summary>
        /// Triggers on tap. 
        /// </summary>
        internal override void OnTap(Point point)
        {
            base.OnTap(point);
            if (this.Widget.Field is CheckboxFormField field)
            {
                // Tapping a widget in a mutually exclusive group selects it by its index in
                // FormWidgets. Tapping the selected one again sets the same index, so it stays
                // checked.
                if (field.IsMutuallyExclusive)
                {
                    field.CheckedIndex = field.FormWidgets.IndexOf(this.Widget);
                }
                else
                    field.IsChecked = !field.IsChecked;
            }
        }

        /// <summary>
        /// Disposes the checkbox widget view.
        /// </summary>
        internal void Dispose()
        {
            // The call to base.Dispose resolves to FormWidgetView.Dispose, which clears the
            // semantics nodes and detaches the field PropertyChanged handler added in its
            // constructor.
            this.Children.Clear();
            base.Clear();
            base.Dispose();
        }

        #endregion
    }
}
