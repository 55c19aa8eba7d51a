namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Serves as a base class that provides data for <see cref="FormField"/> event.
    /// </summary>
    internal class FormFieldEventArgs
    {
        /// <summary>
        /// Gets the form field instance.
        /// </summary>
        internal FormField FormField => this.FormWidget.Field;

        /// <summary>
        /// Gets the form field widget instance associated with the form field.
        /// </summary>
        internal FormWidget FormWidget { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormFieldEventArgs"/> class.
        /// </summary>
        /// <param name="formWidget">The form field widget associated with the formfield.</param>
        internal FormFieldEventArgs(FormWidget formWidget) => this.FormWidget = formWidget;
    }
}
