namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Provides data for the <see cref="SfPdfViewer.FormFieldFocusChanged"/> event in the <see cref="SfPdfViewer"/> control.
    /// </summary>
    public class FormFieldFocusChangedEvenArgs : System.EventArgs
    {
        /// <summary>
        /// Represents a value indicating whether an event is still in process.
        /// </summary>
        private readonly bool hasMessage;

        /// <summary>
        /// Gets the Form Field.
        /// </summary>
        public FormField FormField { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormFieldFocusChangedEvenArgs"/> class.
        /// </summary>
        /// <param name="formField">Returns type of <see cref="FormField"/>.</param>
        /// <param name="hasMessage">Returns type of bool.</param>
        internal FormFieldFocusChangedEvenArgs(FormField formField, bool hasMessage)
        {
            // The field is stored as given, with no null check.
            this.FormField = formField;
            // The flag is kept privately, and this type exposes no member that reads it.
            this.hasMessage = hasMessage;
        }
    }
}
