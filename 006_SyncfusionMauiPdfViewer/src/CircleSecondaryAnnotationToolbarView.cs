/*
 * Builds the circle edit toolbar from the shared base, then shows two items: the trailing
 * "FillColor" and the leading "AnnotationType". Other items keep whatever state the base
 * constructor gave them.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Core.Internals;
using System.Linq;

namespace Syncfusion.Maui.PdfViewer
{
    internal class CircleSecondaryAnnotationToolbarView : SecondaryAnnotationToolbarView
    {
        public CircleSecondaryAnnotationToolbarView(SfPdfViewer pdfViewer) : base(pdfViewer)
        {
            // The lookup is by name in TrailingItems after the base constructor has run, and the
            // step is skipped when no item matches.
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

            this.Name = "CircleAnnotationEditToolbar";
        }
    }
}
