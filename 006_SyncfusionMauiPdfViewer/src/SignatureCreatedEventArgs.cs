namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Provides information about Signature created event, containing the signature image
    /// </summary>
    public class SignatureCreatedEventArgs : System.EventArgs
    {
        /// <summary>
        /// The signature is stored here.
        /// </summary>
        private object? signature;

        /// <summary>
        /// The signature set to return type.
        /// </summary>
        public object Signature
        {
            // The signature is stored as an untyped object and read back as given.
            get => this.signature!;
            private set => this.signature = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SignatureCreatedEventArgs"/> class with the specified signature content.
        /// </summary>
        /// <param name="e">Returns the type of signature content.</param>
        internal SignatureCreatedEventArgs(object e)
        {
            // The signature content is stored as given, with no null check.
            this.Signature = e;
        }
    }
}
