/*
 * Adapts the shared secondary annotation toolbar for stamp editing. After the base constructor
 * builds the toolbar, it looks up items by name, hides thickness, shows opacity and annotation
 * type, and renames the view.
 */
using System.Linq;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a stamp secondary annotation toolbar view.
    /// </summary>
    internal class StampSecondaryAnnotationToolbarView : SecondaryAnnotationToolbarView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StampSecondaryAnnotationToolbarView"/> class.
        /// </summary>
        /// <param name="e">The <see cref="SfPdfViewer"/>.</param>
        public StampSecondaryAnnotationToolbarView(SfPdfViewer e) : base(e)
        {
           // The null-conditional chain yields null when the toolbar, its trailing items or a
           // Thickness item is missing, so that change is simply skipped.
           View? child = ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "Thickness")?.View;
            if (child != null)
            {
                child.IsVisible = false;
            }

           View? child1 = ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "Opacity")?.View;
            if (child1 != null)
            {
                child1.IsVisible = true;
                // With thickness hidden, opacity gets a zero left margin and 16 on top, right and
                // bottom.
                child1.Margin = new Thickness(0, 16, 16, 16);
            }

           View? child2 = ScrollableToolbar?.LeadingItems?.FirstOrDefault(i => i.Name == "AnnotationType")?.View;
            if (child2 != null)
            {
                child2.IsVisible = true;
            }

            Name = "StampAnnotationEditToolbar";
        }
    }
}
