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
        public CheckboxWidgetView(FormWidget e) : base(e)
        {

        }

        /// <summary>
        /// Raise Draw event.
        /// </summary>
        protected override void OnDraw(ICanvas e, RectF i)
        {
            base.OnDraw(e, i);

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
                // A zero border width still gets a 1-pixel black outline so an empty box stays
                // visible; other widths are scaled by the page size multiplier.
                var borderWidth = Widget.BorderWidth == 0 ? 1 : (float)(Widget.BorderWidth * AnnotationConstants.PageSizeMultiplier);

                e.StrokeColor = Widget.BorderWidth == 0 ? Colors.Black : Widget.BorderColor;
                e.StrokeSize = borderWidth;

                // The half-pixel inset and the width and height reduced by 1 keep the outline
                // inside the view bounds.
                var offsetX1 = 0.5f;
                var offsetY1 = 0.5f;
                var width = (float)this.Bounds.Width - 1;
                var height = (float)this.Bounds.Height - 1;

                e.DrawRectangle(offsetX1, offsetY1, width, height);

                // Marks are sized from the shorter side so they fit in non-square boxes.
                float crossLength = (float)Math.Min(width, height);

                var isChecked = field.IsChecked;

                // In a mutually exclusive group only the widget at CheckedIndex is drawn checked;
                // at -1 the field-level IsChecked decides.
                if (field.IsMutuallyExclusive && field.CheckedIndex != -1)
                    isChecked = Widget == field.FormWidgets[field.CheckedIndex];

                if (isChecked)
                {
                    // Mark stroke is a tenth of the view width, e.g. 3 for a 30-wide box.
                    e.StrokeSize = (float)(this.Bounds.Width * 0.1);

                    if (field.Style == CheckBoxStyle.Check)
                    {
                        DrawCheck(e, offsetX1, offsetY1, crossLength, Widget.ForeColor);
                    }
                    else if (field.Style == CheckBoxStyle.Circle)
                    {
                        DrawCircle(e, pointF, (float)this.Bounds.Width / 4, Widget.ForeColor);
                    }
                    else if (field.Style == CheckBoxStyle.Cross)
                    {
                        DrawCross(e, offsetX1, offsetY1, crossLength, Widget.ForeColor);
                    }
                    else if (field.Style == CheckBoxStyle.Star)
                    {
                        DrawStar(e, offsetX1, offsetY1, crossLength, Widget.ForeColor);
                    }
                    else if (field.Style == CheckBoxStyle.Diamond)
                    {
                        DrawDiamond(e, offsetX1, offsetY1, crossLength, Widget.ForeColor);
                    }
                    else if (field.Style == CheckBoxStyle.Square)
                    {
                        DrawSquare(e, offsetX1, offsetY1, crossLength, Widget.ForeColor);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the circle.
        /// </summary>
        private void DrawCircle(ICanvas e, PointF i, float s, Color x)
        {
            e.FillColor = x;
            e.FillCircle(i, s);
        }

        /// <summary>
        /// Draws the check.
        /// </summary>
        private void DrawCheck(ICanvas e, float i, float s, float x, Color y)
        {
            // Check points are fractions of the view bounds, e.g. on a 30x30 box they run (5,15),
            // (10,22.5), (22.5,5); the inset arguments are unused.
            float crossOffsetX1 = (float)(this.Bounds.Width * 0.166);
            float crossOffsetY1 = (float)(this.Bounds.Height * 0.5);
            float crossOffsetX2 = (float)(this.Bounds.Width * 0.333);
            float crossOffsetY2 = (float)(this.Bounds.Height * 0.75);
            float crossOffsetX3 = (float)(this.Bounds.Width * 0.75);
            float crossOffsetY3 = (float)(this.Bounds.Height * 0.166);
            e.StrokeColor = y;
            var pathF = new PathF();
            pathF.MoveTo(crossOffsetX1, crossOffsetY1);
            pathF.LineTo(crossOffsetX2, crossOffsetY2);
            pathF.LineTo(crossOffsetX3, crossOffsetY3);
            e.DrawPath(pathF);
        }

        /// <summary>
        /// Draws the cross.
        /// </summary>
        private void DrawCross(ICanvas e, float i, float s, float x, Color y)
        {
            // The cross spans two thirds of the side, offset by a quarter of that span: on a 30
            // side, span 20 and start 5.5.
            float num = x / 1.5f;
            float num2 = i + num / 4f;
            float num3 = s + num / 4f;
            e.StrokeColor = y;
            e.DrawLine(num2, num3, num2 + num, num3 + num);
            e.DrawLine(num2, num3 + num, num2 + num, num3);
        }

        /// <summary>
        /// Draws the square.
        /// </summary>
        private void DrawSquare(ICanvas e, float i, float s, float x, Color y)
        {
            e.FillColor = y;
            // The square is half the side, inset by a quarter: on a 30 side, 15 wide at 8.
            var num = i + x / 4f;
            var num2 = s + x / 4f;
            e.FillRectangle(num, num2, x / 2f, x / 2f);
            e.DrawRectangle(num, num2, x / 2f, x / 2f);
        }

        /// <summary>
        /// Draws the star.
        /// </summary>
        private void DrawStar(ICanvas e, float i, float s, float x, Color y)
        {
            // The star alternates 10 points between outer and inner radius; outer is one third of
            // the side and inner 0.4 of that, so a 30 side gives 10 and 4.
            var num = x / 1.5f;
            var num2 = 5;
            var centerX = i + x / 2f;
            var centerY = s + x / 2f;
            // Subtracting 90 degrees puts the first outer point straight up; 0.017453292 converts
            // degrees to radians.
            var angleOffset = 90.0f;
            var outerRadius = num / 2f;
            var innerRadius = outerRadius * 0.4f;
            var path = new PathF();
            for (var i2 = 0; i2 < num2 * 2; i2++)
            {
                var num3 = i2 % 2 == 0 ? outerRadius : innerRadius;
                var num7 = (float)(i2 * 360f / (2 * num2) - angleOffset) * 0.017453292f;
                var num8 = centerX + num3 * (float)Math.Cos(num7);
                var num9 = centerY + num3 * (float)Math.Sin(num7);
                if (i2 == 0)
                {
                    path.MoveTo(num8, num9);
                }
                else
                {
                    path.LineTo(num8, num9);
                }
            }

            path.Close();
            e.FillColor = y;
            e.FillPath(path);
        }

        /// <summary>
        /// Draws the diamond.
        /// </summary>
        private void DrawDiamond(ICanvas e, float i, float s, float x, Color y)
        {          
            var num = i + x / 2f;
            var num2 = s + x / 2f;
            // Diamond diagonals are two thirds of the side, centred on the box.
            var num3 = x / 1.5f;
            var num4 = x / 1.5f;
            var path2f = new PathF();
            var num5 = num3 / 2f;
            var num6 = num4 / 2f;
            path2f.MoveTo(num, num2 - num6);
            path2f.LineTo(num + num5, num2);
            path2f.LineTo(num, num2 + num6);
            path2f.LineTo(num - num5, num2);
            path2f.Close();
            e.FillColor = y;
            e.FillPath(path2f);
        }

        /// <summary>
        /// Triggers on field property changed. 
        /// </summary>
        internal override void OnFieldPropertyChanged(string e)
        {
            base.OnFieldPropertyChanged(e);
            if (e == "IsChecked" || e == "CheckedIndex")
            {
                // Redraw is dispatched because field changes may arrive off the UI thread.
                DispatcherUtils.Dispatch(this, () => { this.InvalidateDrawable(); });
            }
        }

        /// <summary>
        /// Triggers on tap. 
        /// </summary>
        internal override void OnTap(Point e)
        {
            base.OnTap(e);
            if (this.Widget.Field is CheckboxFormField field)
            {
                if (field.IsMutuallyExclusive)
                {
                    // Tapping a group member selects that widget; tapping it again leaves it
                    // selected rather than clearing it.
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
            this.Children.Clear();
            base.Clear();
            base.Dispose();
        }

        #endregion
    }
}
