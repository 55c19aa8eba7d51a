using System.Collections.Generic;
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Holds where the pages lie in the document view and which part of the view is on screen.
    /// Page bounds are unzoomed; the scroll offsets and the viewport size are in zoomed units.
    /// </summary>
    internal class ViewportManager
    {
        /// <summary>
        /// Gets or sets the bounds of each page in the document view, keyed by the zero-based page
        /// index; null until the pages are laid out.
        /// </summary>
        internal Dictionary<int, Rect> PagesBoundsInfo { get; set; }

        internal double HorizontalOffset { get; set; }

        internal double VerticalOffset { get; set; }

        internal double ZoomFactor { get; set; } = 1;

        internal bool IsSinglePageView { get; set; }

        /// <summary>
        /// Gets or sets the size of the visible area.
        /// </summary>
        internal Size ViewportSize { get; set; }

        /// <summary>
        /// Returns, for each page that the visible area overlaps, the visible part of that page
        /// in the page's own unzoomed units; null when the pages are not laid out.
        /// </summary>
        internal Dictionary<int, Rect> GetViewPortInfo()
        {
            if (PagesBoundsInfo == null)
            {
                return null;
            }

            Rect visibleArea = new Rect(HorizontalOffset / ZoomFactor, VerticalOffset / ZoomFactor, ViewportSize.Width / ZoomFactor, ViewportSize.Height / ZoomFactor);
            Dictionary<int, Rect> viewportInfo = new Dictionary<int, Rect>();
            foreach (KeyValuePair<int, Rect> page in PagesBoundsInfo)
            {
                Rect visiblePart = page.Value.Intersect(visibleArea);
                if (visiblePart.Width > 0 && visiblePart.Height > 0)
                {
                    viewportInfo[page.Key] = visiblePart.Offset(-page.Value.X, -page.Value.Y);
                }
            }

            return viewportInfo;
        }
    }
}
