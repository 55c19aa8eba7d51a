using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// This class provides keyboard event management functionality for the PdfViewer control.
    /// It implements <see cref="IKeyboardListener"/> to handle keyboard input and navigation within the PDF viewer.
    /// </summary>
    internal class KeyboardGestureManager : IKeyboardListener
    {
        /// <summary>
        /// The viewer this manager is registered with as a keyboard listener.
        /// </summary>
        SfPdfViewer m_pdfViewer;

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardGestureManager"/> class.
        /// </summary>
        /// <param name="viewer">The PdfViewer control instance that this manager will handle keyboard events for.</param>
        internal KeyboardGestureManager(SfPdfViewer viewer)
        {
            m_pdfViewer = viewer;
            // Registers as soon as it is constructed; nothing shown here removes the registration.
            m_pdfViewer.AddKeyboardListener(this);
        }
#pragma warning disable CA1822 // Mark members as static
        /// <summary>
        /// This method is called when a key is pressed down. Currently does not implement any specific behavior.
        /// </summary>
        /// <param name="e"><see cref="KeyEventArgs"/> containing information about the key press event.</param>
        public void OnKeyDown(KeyEventArgs e)
        {

        }

        /// <summary>
        /// This method is called when a key is released. Currently does not implement any specific behavior.
        /// </summary>
        /// <param name="e"><see cref="KeyEventArgs"/> containing information about the key release event.</param>
        public void OnKeyUp(KeyEventArgs e)
        {

        }
#pragma warning restore CA1822 // Mark members as static
    }
}
