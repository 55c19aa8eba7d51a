// Stand-in for Syncfusion.Maui.Core.Internals.PointerDeviceType, the kind of pointer that
// Syncfusion.Maui.PdfViewer's PanModeChangeRequestedEventArgs carries.
namespace Syncfusion.Maui.Core.Internals
{
    public enum PointerDeviceType
    {
        Touch,
        Mouse,
        Stylus
    }
}
