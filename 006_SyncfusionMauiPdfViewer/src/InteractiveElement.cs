using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Base of the views laid over a page that the user can tap, such as links.
    /// </summary>
    internal class InteractiveElement : View
    {
    }
}
