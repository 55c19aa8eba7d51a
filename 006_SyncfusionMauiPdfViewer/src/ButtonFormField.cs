namespace Syncfusion.Maui.PdfViewer
{
    using Microsoft.Maui.Graphics;
    using Syncfusion.Pdf;
    using Syncfusion.Pdf.Graphics;
    using Syncfusion.Pdf.Interactive;
    using Syncfusion.Pdf.Parsing;

    /// <summary>
    /// Represents a button form field in a PDF.
    /// </summary>
    public class ButtonFormField : FormField
    {
        /// <summary>
        /// The font size is scaled by the page size multiplier. For example, a 12pt font with a
        /// multiplier of 2 is stored as 24.
        /// </summary>
        private readonly float fontSize;

        /// <summary>
        /// Gets the text displayed on the button form field.
        /// </summary>
        internal string? Text { get; }

        /// <summary>
        /// Gets the destination of the button form field.
        /// </summary>
        internal PdfDestination? Destination { get; }

        /// <summary>
        /// Gets the back brush or background color of the button form field.
        /// </summary>
        internal PdfBrush? BackBrush { get; }

        /// <summary>
        /// Initializes a new instance of the ButtonFormField class from an existing PDF button field.
        /// </summary>
        /// <param name="loadedField">The PDF button field from which to initialize.</param>
        /// <param name="pageNumber">The page number where the button field is located.</param>
        internal ButtonFormField(PdfLoadedButtonField loadedField, int pageNumber)
            : base(loadedField, pageNumber)
        {
            // Initialize properties based on the loaded PDF button field
            this.Text = loadedField.Text;
            // The back brush is kept as a PDF brush, not converted to a MAUI color like the border
            // and fore colors.
            this.BackBrush = loadedField.BackBrush;
            // Font.Size is multiplied before the cast to float, so the multiplier is applied at
            // full precision.
            this.fontSize = (float)(loadedField.Font.Size * AnnotationConstants.PageSizeMultiplier);

            // A field with no child items is its own single widget, so its bounds and page come
            // from the field itself.
            if (loadedField.Items.Count == 0)
            {
                RectF bounds = new RectF(loadedField.Bounds.X, loadedField.Bounds.Y, loadedField.Bounds.Width, loadedField.Bounds.Height);
                // Bounds are adjusted using the page rotation and size, so widgets line up on
                // rotated pages.
                bounds = (RectF)ConversionUtil.AdjustForRotation(loadedField.Page.Size.Width, loadedField.Page.Size.Height, loadedField.Page.Rotation, bounds);

                // The single widget uses the pageNumber passed in, because the field has no item
                // to supply a page index.
                FormWidget widget = new FormWidget(this, bounds, pageNumber);
                widget.BorderColor = new Microsoft.Maui.Graphics.Color(loadedField.BorderColor.R, loadedField.BorderColor.G, loadedField.BorderColor.B, loadedField.BorderColor.A);
                widget.ForeColor = new Microsoft.Maui.Graphics.Color(loadedField.ForeColor.R, loadedField.ForeColor.G, loadedField.ForeColor.B, loadedField.ForeColor.A);
                widget.BorderWidth = loadedField.BorderWidth;

                this.FormWidgets.Add(widget);
            }
            else
            {
                // Each item becomes its own widget, which lets one field appear in several places
                // or on several pages.
                foreach (PdfLoadedButtonItem item in loadedField.Items)
                {
                    RectF bounds = new RectF(item.Bounds.X, item.Bounds.Y, item.Bounds.Width, item.Bounds.Height);
                    bounds = (RectF)ConversionUtil.AdjustForRotation(item.Page.Size.Width, item.Page.Size.Height, item.Page.Rotation, bounds);

                    // Each item widget takes its page from item.PageIndex, which can differ from
                    // the field's pageNumber.
                    FormWidget widget = new FormWidget(this, bounds, item.PageIndex);
                    // Colors are shared from the field, but the border width comes from each item.
                    widget.BorderColor = new Microsoft.Maui.Graphics.Color(loadedField.BorderColor.R, loadedField.BorderColor.G, loadedField.BorderColor.B, loadedField.BorderColor.A);
                    widget.ForeColor = new Microsoft.Maui.Graphics.Color(loadedField.ForeColor.R, loadedField.ForeColor.G, loadedField.ForeColor.B, loadedField.ForeColor.A);
                    widget.BorderWidth = item.BorderWidth;
                    this.FormWidgets.Add(widget);
                }
            }

            // MouseUp is preferred over MouseDown. Only a go-to action sets Destination, and any
            // other action leaves it null.
            if (loadedField.MouseUp != null || loadedField.MouseDown != null)
            {
                // Check if Mouse Up or Mouse Down action is available. Only Go To action is supported
                PdfAction? action = loadedField.MouseUp != null ? loadedField.MouseUp : loadedField.MouseDown;

                // The type pattern alone already rejects null, so the null check adds no extra
                // condition.
                if (action != null && action is PdfGoToAction gotoAction)
                {
                    // Get destination associated with the button field
                    this.Destination = gotoAction.Destination;
                }
            }
        }
    }
}
