namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// This class serves as the base class for all modal view appearing events.
    /// it provides the cancellation functionality.
    /// </summary>
    public class ModalViewAppearingEventArgs
    {
        /// <summary>
        /// Gets a value indicating whether the modal view appearing event should be cancelled.
        /// </summary>
        private bool cancel;

        /// <summary>
        /// Gets a value indicating whether the modal view appearing event should be cancelled.
        /// </summary>
        public bool Cancel => this.cancel;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModalViewAppearingEventArgs"/> class.
        /// </summary>
        internal ModalViewAppearingEventArgs()
        {
        }
    }
}
