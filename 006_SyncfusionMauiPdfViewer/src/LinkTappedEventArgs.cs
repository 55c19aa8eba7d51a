namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Provides the information of the <see cref="System.EventArgs"/> event for the tapped link.
    /// </summary>
    internal class LinkTappedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets the link view <see cref="LinkView"/>.
        /// </summary>
        internal LinkView LinkView { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LinkTappedEventArgs"/> class with the specified link view.
        /// </summary>
        /// <param name="linkView">Returns the type of <see cref="LinkView"/>.</param>
        internal LinkTappedEventArgs(LinkView linkView)
        {
            // The link view is stored by reference, and its setter stays internal so the viewer
            // can swap it.
            this.LinkView = linkView;
        }
    }
}
