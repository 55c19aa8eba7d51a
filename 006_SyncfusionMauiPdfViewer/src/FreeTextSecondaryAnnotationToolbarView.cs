/*
 * Builds the free-text edit toolbar. After the base setup it shows the trailing "TextFillColor"
 * item and three leading items: "TextColor", "TextSize" and "TextPropertySeparator". Items such as
 * "FillColor" or "AnnotationType" are not touched here, so they keep the base constructor's state.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Core.Internals;
using System.Linq;

namespace Syncfusion.Maui.PdfViewer
{
    internal class FreeTextSecondaryAnnotationToolbarView : SecondaryAnnotationToolbarView
    {
        public FreeTextSecondaryAnnotationToolbarView(SfPdfViewer pdfViewer) : base(pdfViewer)
        {
            var textFillColor = (ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "TextFillColor"))?.View;
            if (textFillColor != null)
            {
                textFillColor.IsVisible = true;
            }

            // The text items are looked up in LeadingItems, but "TextFillColor" sits in
            // TrailingItems. Searching the wrong list would find nothing and would skip the step
            // without any error.
            var textColor = (ScrollableToolbar?.LeadingItems?.FirstOrDefault(i => i.Name == "TextColor"))?.View;
            if (textColor != null)
            {
                textColor.IsVisible = true;
            }

            var textSize = (ScrollableToolbar?.LeadingItems?.FirstOrDefault(i => i.Name == "TextSize"))?.View;
            if (textSize != null)
            {
                textSize.IsVisible = true;
            }

            var textPropertySeparator = (ScrollableToolbar?.LeadingItems?.FirstOrDefault(i => i.Name == "TextPropertySeparator"))?.View;
            if (textPropertySeparator != null)
            {
                textPropertySeparator.IsVisible = true;
            }

            this.Name = "FreeTextAnnotationEditToolbar";
        }
    }
}
