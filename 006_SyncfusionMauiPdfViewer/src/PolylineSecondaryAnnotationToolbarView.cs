/*
 * Builds the polyline edit toolbar: after the base setup it shows only the leading
 * "AnnotationType" item, with no fill item, unlike the polygon toolbar.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Core.Internals;
using System.Linq;

namespace Syncfusion.Maui.PdfViewer
{
    internal class PolylineSecondaryAnnotationToolbarView : SecondaryAnnotationToolbarView
    {
        public PolylineSecondaryAnnotationToolbarView(SfPdfViewer pdfViewer) : base(pdfViewer)
        {
            // A null toolbar or no match leaves the toolbar unchanged.
            var annotationType = (ScrollableToolbar?.LeadingItems?.FirstOrDefault(i => i.Name == "AnnotationType"))?.View;
            if (annotationType != null)
            {
                annotationType.IsVisible = true;
            }

            this.Name = "PolylineAnnotationEditToolbar";
        }
    }
}
