namespace Syncfusion.Maui.PdfViewer
{
    using System;

    /// <summary>
    /// Represents the event data for a form field value change event.
    /// </summary>
    public class FormFieldValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the form field that triggered the event.
        /// </summary>
        private readonly FormField formField;

        /// <summary>
        /// Gets the old value of the form field before the change.
        /// </summary>
        private readonly object? oldValue;

        /// <summary>
        /// Gets the new value of the form field after the change.
        /// </summary>
        private readonly object? newValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormFieldValueChangedEventArgs"/> class.
        /// </summary>
        /// <param name="field">Returns type of <see cref="FormField"/>.</param>
        /// <param name="oldValue">Returns type of <see cref="object"/>.</param>
        /// <param name="newValue">Returns type of <see cref="object"/>.</param>
        internal FormFieldValueChangedEventArgs(FormField field, object? oldValue, object? newValue)
        {
            // The field and both values are kept only in private fields of this type.
            this.formField = field;
            // Either value may be null, for example when a field had no previous value.
            this.oldValue = oldValue;
            this.newValue = newValue;
        }
    }
}
