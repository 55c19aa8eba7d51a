namespace Syncfusion.Maui.PdfViewer
{
    using System.ComponentModel;

    /// <summary>
    /// Provides data for the <see cref="PropertyChangedEventArgs"/> event in the <see cref="FormField"/>.
    /// </summary>
    internal class FormFieldPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        /// <summary>
        /// Gets the old value of the <see cref="FormField"/>.
        /// </summary>
        internal object OldValue { get; }

        /// <summary>
        /// Gets the new value of the <see cref="FormField"/>.
        /// </summary>
        internal object NewValue { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormFieldPropertyChangedEventArgs"/> class.
        /// </summary>
        /// <param name="propertyName">The name of the property that has changed.</param>
        /// <param name="oldValue">The old value of the property.</param>
        /// <param name="newValue">The new value of the property.</param>
        internal FormFieldPropertyChangedEventArgs(string propertyName, object oldValue, object newValue)
            : base(propertyName)
        {
            // Old and new values are boxed objects, so a handler must cast them to the property's
            // own type, for example bool for IsChecked.
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }
    }
}
