namespace Syncfusion.Maui.PdfViewer
{
    using Microsoft.Maui.Graphics;

    /// <summary>
    /// Radio button widget class.
    /// </summary>
    internal class RadioButtonWidget : FormWidget
    {
        /// <summary>
        /// Gets the value.
        /// </summary>
        internal string Value { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RadioButtonWidget"/> class.
        /// </summary>
        internal RadioButtonWidget(FormField field, string value, RectF bounds, int pageIndex) : base(field, bounds, pageIndex)
        {
            // This value tells one radio option from its siblings and is also read aloud by
            // accessibility.
            this.Value = value;
        }
    }
}
