namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Provides the information of the <see cref="SfPdfViewer.DocumentLoaded"/> event. Using this argument, an application can determine the resolution of the PDF page width, height and total page in the PDF document to load.
    /// </summary>
    internal class DocumentLoadedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets the height of the PDF document to be rendered.
        /// </summary>
        internal double DocumentHeight { get; private set; }

        /// <summary>
        /// Gets the width of the PDF document to be rendered.
        /// </summary>
        internal double DocumentWidth { get; private set; }

        /// <summary>
        /// Gets the total number of pages of PDF document.
        /// </summary>
        internal int TotalPagesParsed { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentLoadedEventArgs"/> class with the specified new size.
        /// </summary>
        /// <param name="width">The width of the PDF document.</param>
        /// <param name="height">The height of the PDF document.</param>
        /// <param name="totalPages">The total number of pages in PDF document.</param>
        internal DocumentLoadedEventArgs(double width, double height, int totalPages)
        {
            // The constructor and SetData share one path, so an instance can be refilled later
            // without being reallocated.
            this.SetData(width, height, totalPages);
        }

        /// <summary>
        /// Sets the data for the <see cref="DocumentLoadedEventArgs"/>.
        /// </summary>
        /// <param name="width">The width of the PDF document.</param>
        /// <param name="height">The height of the PDF document.</param>
        /// <param name="totalPages">The total number of pages in PDF document.</param>
        internal void SetData(double width, double height, int totalPages)
        {
            // Width, height and page count are overwritten together, so a refilled instance never
            // mixes values from two loads.
            this.DocumentWidth = width;
            this.DocumentHeight = height;
            // TotalPagesParsed is stored as given, with no check against zero or negative counts.
            this.TotalPagesParsed = totalPages;
        }
    }
}
