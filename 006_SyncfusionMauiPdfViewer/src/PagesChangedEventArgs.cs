namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Provides the information of the <see cref="SfPdfViewer.PageChanged"/> event in the <see cref="SfPdfViewer"/>. Using this argument, an application can determine the exact page in the <see cref="SfPdfViewer"/>.
    /// </summary>
    internal class PagesChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets the Pages that are currently Visible.
        /// </summary>
        internal System.Collections.Generic.List<int>? CurrentPages { get; private set; }

        /// <summary>
        /// Gets a value indicating whether Handled is set for the pages changed event.
        /// </summary>
        internal bool Handled { get; set; }

        /// <summary>
        /// Sets the data for the event argument.
        /// </summary>
        /// <param name="page">Returns type of int.</param>
        internal void SetData(System.Collections.Generic.List<int>? page = null)
        {
            // The list is stored by reference, so a later ClearData empties the caller's own list
            // as well.
            this.CurrentPages = page;
            // The list is always replaced, so calling SetData with no argument leaves CurrentPages
            // null.
            return;
        }

        /// <summary>
        /// Clears the processed data.
        /// </summary>
        internal void ClearData()
        {
            // Data is cleared only after the event was marked handled; otherwise the pages are
            // kept for the next pass.
            if (this.Handled)
            {
                // The list is emptied in place rather than set to null, so anyone holding the same
                // list sees it empty.
                this.CurrentPages?.Clear();
                // Handled is reset so the next page change starts unhandled.
                this.Handled = false;
            }
        }
    }
}
