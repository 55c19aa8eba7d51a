/*
 * Configures the Android sticky note edit toolbar. On top of the base toolbar it shows FillColor,
 * the Notes item and the leading AnnotationType item, and it hides StokeColor and Thickness. Each
 * step looks up an item by name and changes its View only when that View is present.
 */
using System.Linq;

namespace Syncfusion.Maui.PdfViewer
{
    internal class StickyNoteSecondaryAnnotationToolbarView : SecondaryAnnotationToolbarView
    {
        public StickyNoteSecondaryAnnotationToolbarView(SfPdfViewer e) : base(e)
        {
            if (ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "FillColor")?.View is Microsoft.Maui.Controls.View fillColor)
            {
                fillColor.IsVisible = true;
            }
            // Unlike the other edit toolbars in this set, this one also makes the trailing Notes
            // item visible.
            if (ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "Notes")?.View is Microsoft.Maui.Controls.View strikeout)
            {
                strikeout.IsVisible = true;
            }
            if (ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "StokeColor")?.View is Microsoft.Maui.Controls.View strikeColor)
            {
                strikeColor.IsVisible = false;
            }
            if (ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "Thickness")?.View is Microsoft.Maui.Controls.View capStyle)
            {
                capStyle.IsVisible = false;
            }
            // AnnotationType is looked up in LeadingItems, not TrailingItems. The two lists are
            // searched separately, so putting the item in the wrong list would leave it unchanged.
            if (ScrollableToolbar?.LeadingItems?.FirstOrDefault(i => i.Name == "AnnotationType")?.View is Microsoft.Maui.Controls.View title)
            {
                title.IsVisible = true;
            }
            Name = "StickyNoteAnnotationEditToolbar";
        }
    }
}
