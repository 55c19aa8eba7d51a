/*
 * Draws a PDF radio-button widget as a stroked, filled circle on a transparent background, with an
 * inner dot when it is selected. OnDraw reads colours, border width and selection state from the
 * widget and its RadioButtonFormField on every paint. A tap stores this widget's Value as the
 * field's SelectedItem, and field property changes schedule a redraw on the UI thread.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.PdfViewer;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Interactive;
using RectangleF = Microsoft.Maui.Graphics.RectF;

namespace Syncfusion.Maui.PdfViewer
{
    internal class RadioButtonWidgetView : FormWidgetView
    {
        #region Constructor

        internal RadioButtonWidgetView(RadioButtonWidget widget) : base(widget)
        {
            BackgroundColor = Colors.Transparent;
        }

        #endregion

        #region Internal Methods

        internal void Dispose()
        {
            Children.Clear();
            Clear();
            base.Dispose();
        }

        #endregion

        #region Override Methods

        protected override void OnDraw(ICanvas canvas, RectangleF dirtyRect)
        {
            base.OnDraw(canvas, dirtyRect);
            // Required fields get a red outline whatever the widget's border colour.
            canvas.StrokeColor = Widget.Field.IsRequired ? Colors.Red : Widget.BorderColor;
            canvas.FillColor = IsBackColorWhiteOrTransparent() ? FormConstants.DefaultBackgroundColor : Widget.BackColor;

            // Read-only replaces the fill chosen just above with white, so this check has to stay
            // after it.
            if (Widget.Field.ReadOnly)
                canvas.FillColor = Colors.White;

            float borderWidth = (float)(Widget.BorderWidth * AnnotationConstants.PageSizeMultiplier);

            canvas.StrokeSize = borderWidth;
            // The radius subtracts the stroke width so the outline stays inside the bounds: for
            // 20x30 bounds and border 2, the diameter is 20, the radius 9 and the centre (10,15).
            PointF point = new((float)Bounds.Width / 2, (float)Bounds.Height / 2);
            double diameter = Math.Min(Bounds.Width, Bounds.Height);
            canvas.FillCircle(point, (float)(diameter - borderWidth) / 2);
            canvas.DrawCircle(point, (float)(diameter - borderWidth) / 2);
            if (Widget is RadioButtonWidget radioWidget && radioWidget.Field is RadioButtonFormField field)
            {
                // Only the widget whose Value equals the field's SelectedItem draws the dot, with
                // radius diameter/5, e.g. 4 for a diameter of 20.
                bool isSelected = radioWidget.Value == field.SelectedItem;
                if (isSelected)
                {
                    canvas.FillColor = Widget.ForeColor;
                    canvas.FillCircle(point, (float)diameter / 5);
                }
            }
        }

        /// <summary>
        /// Fires when form item property got changed.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        internal override void OnFieldPropertyChanged(string propertyName)
        {
            base.OnFieldPropertyChanged(propertyName);

            DispatcherUtils.Dispatch(this, () =>	
            {
                InvalidateDrawable();
            });
        }

        internal override void OnTap(Point p)
        {
            base.OnTap(p);

            if (Widget is RadioButtonWidget radioWidget && radioWidget.Field is RadioButtonFormField field)
            {
                field.SelectedItem = radioWidget.Value;
            }
        }

        #endregion
    }
}
