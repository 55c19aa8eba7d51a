namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// This class serves as the arguments while invoking the <see cref="SfPdfViewer.ModalViewAppearing"/> event.
    /// </summary>
    public class FormFieldModalViewAppearingEventArgs : ModalViewAppearingEventArgs
    {
        /// <summary>
        /// Stores the form field.
        /// </summary>
        private readonly FormField formField;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormFieldModalViewAppearingEventArgs"/> class.
        /// </summary>
        /// <param name="e">Returns type of <see cref="FormField"/>.</param>
        internal FormFieldModalViewAppearingEventArgs(FormField e)
        {
            // The form field is held only in a private field, and no member shown here returns it.
            this.formField = e;
        }
    }
}
