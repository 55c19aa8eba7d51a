/*
 * Prepares the Android strike-out edit toolbar by toggling named items of the base secondary
 * toolbar. It shows fill colour and annotation type, hides stroke colour and thickness, and sets a
 * distinct Name.
 */
using System.Linq;

namespace Syncfusion.Maui.PdfViewer
{
    internal class StrikeOutAnnotationToolbarView : SecondaryAnnotationToolbarView
    {
        public StrikeOutAnnotationToolbarView(SfPdfViewer e) : base(e)
        {    
            // Each item is matched by an exact, case-sensitive Name comparison, and only its
            // View's IsVisible is changed.
            if (ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "FillColor")?.View is Microsoft.Maui.Controls.View fillColor)
            {
                fillColor.IsVisible = true;
            }
            if (ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "StokeColor")?.View is Microsoft.Maui.Controls.View strikeout)
            {
                strikeout.IsVisible = false;
            }
            if (ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "Thickness")?.View is Microsoft.Maui.Controls.View capStyle)
            {
                capStyle.IsVisible = false;
            }
            if (ScrollableToolbar?.LeadingItems?.FirstOrDefault(i => i.Name == "AnnotationType")?.View is Microsoft.Maui.Controls.View title)
            {
                title.IsVisible = true;
            }
            
            // Every visibility setting here matches the highlight and squiggly toolbars, so only
            // this Name tells the toolbars apart.
            Name = "StrikeOutAnnotationEditToolbar";
        }
    }
}
