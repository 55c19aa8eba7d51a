namespace Syncfusion.Maui.PdfViewer
{
    using Microsoft.Maui.Graphics;

    /// <summary>
    /// Class that used to store CheckBoxWidget data.
    /// </summary>
    internal class CheckBoxWidget : FormWidget
    {
        /// <summary>
        /// Gets or sets a value indicating whether is checked.
        /// </summary>
        internal bool IsChecked { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckBoxWidget"/> class.
        /// </summary>
        internal CheckBoxWidget(FormField field, RectF bounds, int pageIndex) : base(field, bounds, pageIndex)
        {
        }
    }
}
