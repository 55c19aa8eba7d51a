namespace Syncfusion.Maui.PdfViewer
{
    using Microsoft.Maui;
    using Microsoft.Maui.Graphics;
    using Syncfusion.Maui.Core;
    using Syncfusion.Maui.Graphics.Internals;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Form Widget view that used to rendering form fields.
    /// </summary>
    internal partial class FormWidgetView : SfView
    {
        #region Field

        /// <summary>
        /// Gets or sets the value for previous zoom factor.
        /// </summary>
        private double previousZoomFactor = 0;

        /// <summary>
        /// List of semantic nodes.
        /// </summary>
        private List<SemanticsNode> semanticsNodes = new();

        /// <summary>
        /// Size of the semantic node.
        /// </summary>
        private Size semanticsSize = Size.Zero;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the form widget.
        /// </summary>
        internal FormWidget Widget { get; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FormWidgetView"/> class.
        /// </summary>
        internal FormWidgetView(FormWidget widget)
        {
            this.Widget = widget;
            // This subscription is removed in Dispose; a view left undisposed stays reachable from
            // its field.
            this.Widget.Field.PropertyChanged += Field_PropertyChanged;
            this.BackgroundColor = this.IsBackColorWhiteOrTransparent() ? FormConstants.DefaultBackgroundColor : this.Widget.BackColor;
            // Read-only non-button fields lose the highlight so they do not look editable.
            if (!(this.Widget.Field is ButtonFormField) && this.Widget.Field.ReadOnly)
                this.BackgroundColor = Colors.Transparent;
            // Drawing above content keeps the border and marks on top of child labels.
            this.DrawingOrder = DrawingOrder.AboveContent;
            this.IsVisible = this.Widget.Field.IsVisible;
        }

        /// <summary>
        /// Method used to get semantic nodes.
        /// </summary>
        /// <param name="width">The width of the parent element.</param>
        /// <param name="height">The height of the parent element.</param>
        /// <returns>Return the list of semantical nodes.</returns>
        protected override List<SemanticsNode> GetSemanticsNodesCore(double width, double height)
        {
            Size size = new Size(width, height);
            double currentZoomFactor = AnnotationConstants.ZoomFactor;

            // Cached nodes are reused until the size or the zoom factor changes;
            // previousZoomFactor is never updated, so after zoom leaves 0 they are rebuilt on
            // every call.
            if (this.semanticsNodes.Count != 0 && this.semanticsSize == size && this.previousZoomFactor == currentZoomFactor)
            {
                return this.semanticsNodes;
            }

            this.semanticsSize = size;

            this.semanticsNodes = new List<SemanticsNode>();

            // Node bounds are scaled by zoom to match the on-screen size.
            var node = new SemanticsNode()
            {
                Bounds = new Rect(0, 0, width * currentZoomFactor, height * currentZoomFactor),
            };

            // The announcement is the name, or a radio option's value, followed by the short type
            // name, e.g. "Email Text" for a TextFormField named Email.
            if (this.Widget is RadioButtonWidget e)
                node.Text = e.Value + " " + this.Widget.Field.GetType().ToString().Replace("Syncfusion.Maui.PdfViewer.", "").Replace("FormField", ""); 
            else
                node.Text = this.Widget.Field.Name + " " + this.Widget.Field.GetType().ToString().Replace("Syncfusion.Maui.PdfViewer.", "").Replace("FormField", "");

            this.semanticsNodes.Add(node);

            return this.semanticsNodes;
        }

        /// <summary>
        /// Triggers on field property changed.
        /// </summary>
        private void Field_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.PropertyName))
                this.OnFieldPropertyChanged(e.PropertyName);

            // Radio and button fields keep their background when read-only toggles.
            if (e.PropertyName == nameof(FormField.ReadOnly) && !(this.Widget.Field is RadioButtonFormField || this.Widget.Field is ButtonFormField))
            {
                this.BackgroundColor = this.IsBackColorWhiteOrTransparent() ? FormConstants.DefaultBackgroundColor : this.Widget.BackColor;
                if (this.Widget.Field.ReadOnly)
                    this.BackgroundColor = Colors.Transparent;
            }
        }

        /// <summary>
        /// Triggers on draw.
        /// </summary>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            base.OnDraw(canvas, dirtyRect);
            if (!(this.Widget is RadioButtonWidget))
            {
                var borderWidth = (float)(this.Widget.BorderWidth * AnnotationConstants.PageSizeMultiplier);
                // Required fields get at least a 1-pixel red border even when the document sets
                // none.
                borderWidth = (borderWidth == 0 && this.Widget.Field.IsRequired) ? 1 : borderWidth;

                canvas.StrokeSize = borderWidth;
                canvas.StrokeColor = this.Widget.Field.IsRequired ? Colors.Red : this.Widget.BorderColor;
                // The rectangle is inset by half the stroke so the whole line stays inside the
                // view.
                canvas.DrawRectangle(borderWidth / 2, borderWidth / 2, (float)this.Width - borderWidth, (float)this.Height - borderWidth);
            }
        }

        /// <summary>
        /// Triggers on field property changed. 
        /// </summary>
        internal virtual void OnFieldPropertyChanged(string propertyName)
        {
        }

        /// <summary>
        /// Triggers on tap.
        /// </summary>
        internal virtual void OnTap(Point point)
        {
        }

        /// <summary>
        /// Disposes the form widget view.
        /// </summary>
        internal void Dispose()
        {
            semanticsNodes.Clear();
            // Unsubscribing lets the field stop holding this view alive.
            this.Widget.Field.PropertyChanged -= Field_PropertyChanged;
        }

        #endregion
    }
}
