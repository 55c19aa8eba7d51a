using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Provides utility methods for manipulating views.
    /// </summary>
    internal class ViewUtils
    {
        /// <summary>
        /// Preserves the quality of the view on zooming.
        /// </summary>
        /// <param name="view">The view to preserve the quality.</param>
        /// <param name="scale">The scale factor to cache.</param>
        internal static void PreserveQualityOnZoom(View view, double scale)
        {
        }
    }
}
