using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Pdf;
using System.Collections.Generic;
using Syncfusion.Maui.PdfViewer;
using Syncfusion.Maui.PdfViewer.Internal;
using System.Resources;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a highlight annotation in a PDF document.
    /// </summary>
    /// <remarks>
    /// The <see cref="HighlightAnnotation"/> provides functionality to add, modify, and remove highlight annotations within a PDF document.
    /// </remarks>
    /// <seealso cref="Annotation" />
    public class HighlightAnnotation : Annotation
    {
        #region internal Properties

        /// <summary>
        /// Gets or sets the collection of rectangular bounderies to be highlighted.
        /// </summary>
        internal List<RectF> TextBoundsCollection
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the rotation angle of the highlight annotation.
        /// </summary>
        internal PdfPageRotateAngle Rotation { get; set; }

        #endregion

        #region internal Constructors

        /// <summary>
        /// The list is stored as given, not copied, so later edits by the caller show in
        /// TextBoundsCollection.
        /// </summary>
        internal HighlightAnnotation(int pageNumber, List<RectF> bounds, RectF rect)
        {
            this.PageNumber = pageNumber;
            this.TextBoundsCollection = bounds;
            this.SetBounds(rect);
        }
        #endregion
    }
}
