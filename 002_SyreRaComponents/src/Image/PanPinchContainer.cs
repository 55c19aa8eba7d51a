namespace SyreRa.Components.Image;

/// <summary>
/// The name the image pages use for ZoomContentView: pinch to zoom, pan while zoomed.
/// </summary>
public class PanPinchContainer : ZoomContentView
{
}
