namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Provides the information of the <see cref="SfPdfViewer.PasswordRequested"/> cancellable event. Using this argument, an application can determine the document source,
    /// password, an exception and prevent a default failure dialog displayed from the <see cref="SfPdfViewer"/>.
    /// </summary>
    public class PasswordRequestedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Fills the password in the event handler based on the input.
        /// </summary>
        private string? password;

        /// <summary>
        /// Indicates whether the event handler indicates that the <see cref="SfPdfViewer.PasswordRequested"/> event has been handled.
        /// </summary>
        private bool handled = false;

        /// <summary>
        /// Exception that occurred when trying to process the PDF document using the default password.
        /// </summary>
        private System.Exception? exception;

        /// <summary>
        /// Gets the password applied to the PDF document.
        /// </summary>
        public string? Password => this.password;

        /// <summary>
        /// Gets a value indicating whether the <see cref="PasswordRequestedEventArgs"/> has been handled.
        /// </summary>
        public bool Handled => this.handled;

        /// <summary>
        /// Invoked when the password is requested.
        /// </summary>
        internal object? DocumentSource { get; set; }

        /// <summary>
        /// Invoked when the password is requested.
        /// </summary>
        internal System.Exception? Exception { set => this.exception = value; }

        /// <summary>
        /// unLoads the document source and exception.
        /// </summary>
        internal void Unload()
        {
            // Clearing the source and exception drops those references after the request is
            // finished. The password and handled flag are left unchanged.
            this.DocumentSource = null;
            // This clears the exception through its setter, which is the only path that writes the
            // field.
            this.Exception = null;
        }
    }
}
