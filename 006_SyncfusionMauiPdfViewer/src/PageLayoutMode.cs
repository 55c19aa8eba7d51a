namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// How the pages are laid out: all pages in one scrolling column, or one page at a time.
    /// </summary>
    public enum PageLayoutMode
    {
        /// <summary>
        /// The pages follow one another in one scrolling column.
        /// </summary>
        Continuous,

        /// <summary>
        /// One page is shown at a time.
        /// </summary>
        Single
    }
}
