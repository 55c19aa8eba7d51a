/*
 * Builds the ink edit toolbar: after the base setup it shows only the leading "AnnotationType"
 * item and names the view "InkAnnotationEditToolbar".
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Core.Internals;
using System.Linq;

namespace Syncfusion.Maui.PdfViewer
{
    internal class InkSecondaryAnnotationToolbarView : SecondaryAnnotationToolbarView
    {
        public InkSecondaryAnnotationToolbarView(SfPdfViewer pdfViewer) : base(pdfViewer)
        {
            // No match or a null toolbar skips this step.
            var annotationType = (ScrollableToolbar?.LeadingItems?.FirstOrDefault(i => i.Name == "AnnotationType"))?.View;
            if (annotationType != null)
            {
                annotationType.IsVisible = true;
            }

            this.Name = "InkAnnotationEditToolbar";
        }
    }
}
