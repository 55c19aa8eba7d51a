using Microsoft.Maui.Controls;
using Syncfusion.Pdf.Interactive;
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// This class provides linking functionality for the PDF viewer, enabling both external URL links and internal destination links within the PDF document.
    /// </summary>
    internal class LinkView : InteractiveElement
    {
        /// <summary>
        /// Gets or sets the web address or URL string that will be linked to when using a web link annotation.
        /// This property contains the target URI that should be opened when the link is activated.
        /// </summary>
        /// <value>A string containing the target web URI to which the link form item points.</value>
        internal string? Uri { get; set; }
        /// <summary>
        /// Gets or sets the destination coordinates where the viewer should navigate when the internal link is activated.
        /// </summary>
        /// <value>
        /// The destination point as <see cref="Point"/> value.
        /// </value>
        internal Point? Destination { get; set; }
        /// <summary>
        /// Gets or sets the target page number where the viewer should navigate when the internal link is activated.
        /// </summary>
        /// <value>
        /// The destination page number as an integer value.
        /// </value>
        internal int DestinationPageNumber { get; set; }
    }
}
