namespace Syncfusion.Maui.PdfViewer
{
    using Microsoft.Maui;
    using Microsoft.Maui.Graphics;
    using Syncfusion.Pdf.Graphics;
    using Syncfusion.Pdf.Interactive;
    using Syncfusion.Pdf.Parsing;

    /// <summary>
    /// Text Box form field that has identical properties as PdfLoadedTextBoxField which allows to set text alignment, read only, required etc.
    /// </summary>
	public class TextFormField : FormField
    {
		#region Fields

        /// <summary>
        /// Specifies the text value.
        /// </summary>
		private string text;

        /// <summary>
        /// Specifies the default value.
        /// </summary>
        private string defaultValue;

		#endregion

        #region Properties

        /// <summary>
        /// Gets or sets the text value.
        /// </summary>
		public string Text
        {
            get
            {
                return text;
            }

            set
            {
                // Read-only fields ignore assignments and raise no change notification, so Reset
                // leaves a read-only field's text as it was.
                if (text != value && !ReadOnly)
                {
                    var oldValue = text;
                    text = value;
                    // Keeping the pending text in step with Text means Save writes the latest
                    // assigned value even when no edit went through IntermediateText.
                    IntermediateText = value;
                    this.OnPropertyChanged(nameof(Text), oldValue, text);
                }
            }
        }

        /// <summary>
        /// Gets the text alignment.
        /// </summary>
        internal PdfTextAlignment TextAlignment { get; }

        /// <summary>
        /// Gets a value indicating whether multi line.
        /// </summary>
        internal bool IsMultiLine { get; }

        /// <summary>
        /// Gets the max length.
        /// </summary>
        internal int MaxLength { get; }

        /// <summary>
        /// Gets a value indicating whether is password.
        /// </summary>
        internal bool IsPassword { get; }

        /// <summary>
        /// Gets the font size.
        /// </summary>
        internal float FontSize { get; }

        /// <summary>
        /// Gets a value indicating whether scrollable.
        /// </summary>
        internal bool IsScrollable { get; }

		#endregion

		#region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TextFormField"/> class.
        /// </summary>
        /// <param name="field">The PdfLoadedTextBoxField.</param>
        /// <param name="pageIndex">The page index.</param>
        internal TextFormField(PdfLoadedTextBoxField field, int pageIndex) : base(field, pageIndex)
        { 
            // These values are copied once at construction, so later changes to the loaded field
            // do not reach this object.
            this.TextAlignment = field.TextAlignment;

            this.text = field.Text;

            // Seeding the pending text with the document value lets Save write back an unchanged
            // value when the user never edits.
            this.IntermediateText = field.Text;

            // A null default becomes an empty string, so Reset clears the text rather than
            // assigning null.
            this.defaultValue = string.IsNullOrEmpty(field.DefaultValue) ? string.Empty : field.DefaultValue;

            this.FontSize = field.Font.Size;

            this.IsMultiLine = field.Multiline;

            this.IsPassword = field.Password;

            this.MaxLength = field.MaxLength;

            this.IsScrollable = field.Scrollable;

            // A field with no widget items gets one widget built from the field's own bounds,
            // border and page; otherwise one widget is made per item, each on its own page.
            if (field.Items.Count == 0)
            {
                RectF bounds = new RectF(field.Bounds.X, field.Bounds.Y, field.Bounds.Width, field.Bounds.Height);
                // Bounds are converted into the page's rotated space so the widget lines up with
                // the page as displayed.
                bounds = (RectF)ConversionUtil.AdjustForRotation(field.Page.Size.Width, field.Page.Size.Height, field.Page.Rotation, bounds);

                FormWidget widget = new FormWidget(this, bounds, pageIndex);

                widget.BorderColor = new Color(((PdfLoadedStyledField)field).BorderColor.R, ((PdfLoadedStyledField)field).BorderColor.G, ((PdfLoadedStyledField)field).BorderColor.B, ((PdfLoadedStyledField)field).BorderColor.A);

                widget.BorderWidth = ((PdfLoadedStyledField)field).BorderWidth;

                widget.ForeColor = new Color(field.ForeColor.R, field.ForeColor.G, field.ForeColor.B, field.ForeColor.A);

                this.FormWidgets.Add(widget);
            }
            else
            {
                foreach (var formWidget in field.Items)
                {
                    RectF bounds = new RectF(((PdfLoadedFieldItem)formWidget).Bounds.X, ((PdfLoadedFieldItem)formWidget).Bounds.Y, ((PdfLoadedFieldItem)formWidget).Bounds.Width, ((PdfLoadedFieldItem)formWidget).Bounds.Height);

                    bounds = (RectF)ConversionUtil.AdjustForRotation(((PdfLoadedFieldItem)formWidget).Page.Size.Width, ((PdfLoadedFieldItem)formWidget).Page.Size.Height, ((PdfLoadedFieldItem)formWidget).Page.Rotation, bounds);

                    FormWidget widget = new FormWidget(this, bounds, ((PdfLoadedFieldItem)formWidget).PageIndex);

                    widget.BorderColor = new Color(((PdfLoadedStyledField)field).BorderColor.R, ((PdfLoadedStyledField)field).BorderColor.G, ((PdfLoadedStyledField)field).BorderColor.B, ((PdfLoadedStyledField)field).BorderColor.A);
                    // Per-item border width is used here, while the border color still comes from
                    // the parent field.
                    widget.BorderWidth = ((PdfLoadedFieldItem)formWidget).BorderWidth;

                    widget.ForeColor = new Color(field.ForeColor.R, field.ForeColor.G, field.ForeColor.B, field.ForeColor.A);

                    this.FormWidgets.Add(widget);
                }
            }
        }

        /// <summary>
        /// Updates the imported value.
        /// </summary>
        internal override void UpdateImportedValue()
        {
            base.UpdateImportedValue();
            if (this.LoadedField is PdfLoadedTextBoxField field && text != field.Text)
            {
                var oldValue = text;
                text = field.Text;
                IntermediateText = field.Text;
                this.OnPropertyChanged(nameof(Text), oldValue, text);
            }
        }

        /// <summary>
        /// Resets the form field.
        /// </summary>
        internal override void Reset()
        {
            base.Reset();
            // Base reset runs first; the text then returns to the document default, or an empty
            // string when there was none.
            this.Text = this.defaultValue;
        }

        /// <summary>
        /// Saves the form field.
        /// </summary>
        internal override void Save()
        {
            base.Save();

            if (this.LoadedField is PdfLoadedTextBoxField field)
            {
                // The pending text is written, not Text, so an edit held in IntermediateText is
                // saved even when Text was never assigned.
                field.Text = this.IntermediateText;
                // Visibility is written on every save, mapping a hidden field to Hidden.
                field.Visibility = this.IsVisible ? PdfFormFieldVisibility.Visible : PdfFormFieldVisibility.Hidden;
            }
        }

        /// <summary>
        /// Gets or sets the intermediate text.
        /// </summary>
        internal string IntermediateText { get; set; }

        #endregion
    }
}
