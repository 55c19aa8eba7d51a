namespace Syncfusion.Maui.PdfViewer
{
    using Microsoft.Maui.Graphics;
    using System;

    /// <summary>
    /// Provides information about touch events, containing the UI and page coordinates.
    /// </summary>
    public class GestureEventArgs : EventArgs
    {
        /// <summary>
        /// Holding the UI coordinates of the touch positions.
        /// </summary>
        private Point position;

        /// <summary>
        /// Gets the page number associated with the annotation that generated the event.
        /// </summary>
        public int PageNumber { get; internal set; } = -1;

        /// <summary>
        /// Gets the page coordinates.
        /// </summary>
        public Syncfusion.Drawing.PointF PagePosition { get; internal set; } = new Syncfusion.Drawing.PointF(-1, -1);

        /// <summary>
        /// Sets the UI coordinates associated with the annotation that generated the event.
        /// </summary>
        internal Point Position { set => this.position = value; }
    }
}
