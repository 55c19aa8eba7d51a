/*
 * Builds the rectangle edit toolbar: after the base setup it shows the trailing "FillColor" and
 * leading "AnnotationType" items and names the view "RectangleAnnotationEditToolbar".
 */
using System.Linq;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.PdfViewer
{
    internal class RectangleSecondaryAnnotationToolbarView : SecondaryAnnotationToolbarView
    {
        /// <summary>
        /// The base constructor runs before this body, so any ScrollableToolbar state it sets is in
        /// place before these lookups.
        /// </summary>
        public RectangleSecondaryAnnotationToolbarView(SfPdfViewer pdfViewer) : base(pdfViewer)
        {
            var fillColor = (ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "FillColor"))?.View;
            if (fillColor != null)
            {
                fillColor.IsVisible = true;
            }

            var annotationType = (ScrollableToolbar?.LeadingItems?.FirstOrDefault(i => i.Name == "AnnotationType"))?.View;
            if (annotationType != null)
            {
                annotationType.IsVisible = true;
            }

            this.Name = "RectangleAnnotationEditToolbar";
        }
    }
}
