namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Provides the information of the <see cref="SfPdfViewer.HyperlinkClicked"/> cancellable event. Using this argument, an application can determine the Uri details 
    /// and prevent a default navigation from the <see cref="SfPdfViewer"/> when hyperlink is clicked.
    /// </summary>
    public class HyperlinkClickedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Indicates whether the event handler indicates that the <see cref="SfPdfViewer.HyperlinkClicked"/> event has been handled.
        /// </summary>
        private bool handled = false;

        /// <summary>
        /// Gets the hyperlink Uri of the hyperlink annotation.
        /// </summary>
        public string? Uri { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="HyperlinkClickedEventArgs"/> has been handled.
        /// </summary>
        public bool Handled
        {
            get => this.handled;
            set => this.handled = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HyperlinkClickedEventArgs"/> class with the specified uri.
        /// </summary>
        /// <param name="uri">Returns type of string.</param>
        internal HyperlinkClickedEventArgs(string uri)
        {
            // The Uri is stored as given; Handled starts false and may be set by the application
            // to prevent the default navigation.
            this.Uri = uri;
        }
    }
}
