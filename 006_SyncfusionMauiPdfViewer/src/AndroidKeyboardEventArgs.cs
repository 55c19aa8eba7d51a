using System;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Provides the height of the soft keyboard.
    /// </summary>
    internal class AndroidKeyboardEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the keyboard height.
        /// </summary>
        internal int KeyboardHeight { get; }

        public AndroidKeyboardEventArgs(int keyboardHeight)
        {
            KeyboardHeight = keyboardHeight;
        }
    }
}
