/*
 * Builds the polygon edit toolbar: after the base setup it shows the trailing "FillColor" and
 * leading "AnnotationType" items, then names the view "PolygonAnnotationEditToolbar".
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Core.Internals;
using System.Linq;

namespace Syncfusion.Maui.PdfViewer
{
    internal class PolygonSecondaryAnnotationToolbarView : SecondaryAnnotationToolbarView
    {
        public PolygonSecondaryAnnotationToolbarView(SfPdfViewer pdfViewer) : base(pdfViewer)
        {
            // "FillColor" is in TrailingItems and "AnnotationType" is in LeadingItems, and each
            // missing item is skipped on its own.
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

            this.Name = "PolygonAnnotationEditToolbar";
        }
    }
}
