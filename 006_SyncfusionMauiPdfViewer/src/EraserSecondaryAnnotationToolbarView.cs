/*
 * Builds the eraser edit toolbar. After the base setup it hides the trailing "FillColor" and
 * "StokeColor" items, shows the leading "AnnotationType" item and names the view
 * "EraserEditToolbar".
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Core.Internals;
using System.Linq;

namespace Syncfusion.Maui.PdfViewer
{
    internal class EraserSecondaryAnnotationToolbarView : SecondaryAnnotationToolbarView
    {
        public EraserSecondaryAnnotationToolbarView(SfPdfViewer pdfViewer) : base(pdfViewer)
        {
            // Each lookup stands alone, so one missing item does not stop the others from being
            // set.
            var fillColor = (ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "FillColor"))?.View;
            if (fillColor != null)
            {
                fillColor.IsVisible = false;
            }

            var strokeColor = (ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "StokeColor"))?.View;
            if (strokeColor != null)
            {
                strokeColor.IsVisible = false;
            }

            // Only the first item named "AnnotationType" is changed, and a null toolbar or list
            // skips this step.
            var annotationType = (ScrollableToolbar?.LeadingItems?.FirstOrDefault(i => i.Name == "AnnotationType"))?.View;
            if (annotationType != null)
            {
                annotationType.IsVisible = true;
            }

            this.Name = "EraserEditToolbar";
        }
    }
}
