namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Provides the information of the <see cref="SfPdfViewer.DocumentLoadFailed"/> cancellable event. Using this argument, an application can determine the reason for the failed PDF document to load
    /// and prevent a default failure dialog displayed from the <see cref="SfPdfViewer"/>.
    /// </summary>
    public class DocumentLoadFailedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets the exception that occurred while loading the <see cref="SfPdfViewer"/> control.
        /// </summary>
        private System.Exception? exception;

        /// <summary>
        /// Gets a value indicating whether the <see cref="DocumentLoadFailedEventArgs"/> has been handled.
        /// </summary>
        private bool handled;

        /// <summary>
        /// Gets the exception that occurred while loading the <see cref="SfPdfViewer"/> control.
        /// </summary>
        private System.Exception? Exception
        {
             // This setter is the only way the private exception field is written.
             set => this.exception = value;
        }

        /// <summary>
        /// Gets the message describing why processing the PDF document failed to load.
        /// </summary>
        public string? Message { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the <see cref="DocumentLoadFailedEventArgs"/> has been handled.
        /// </summary>
        public bool Handled { get => this.handled; set => this.handled = value; }
        
        /// <summary>
        /// Stores the data of the event args.
        /// </summary>
        /// <param name="exception">Returns type of Exception.</param>
        /// <param name="message">Returns type of string.</param>
        /// <param name="stream">Returns type of <see cref="System.IO.Stream"/>.</param>
        /// <param name="bytes">Returns array of <see cref="byte"/>.</param>
        internal void SetData(System.Exception exception, string message, System.IO.Stream? stream = null, byte[]? bytes = null)
        {
            // Only the exception and the message are stored. The stream and byte array parameters
            // are accepted but not kept.
            this.Exception = exception;
            // The message is stored as given, so it can be null or empty if the caller passes
            // that.
            this.Message = message;
        }
    }
}
