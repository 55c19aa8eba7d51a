/*
 * A Syncfusion slider subclass whose constructor only loads its companion XAML.
 */
using Color = Microsoft.Maui.Graphics.Color;
using Syncfusion.Maui.Sliders;

namespace SyreRa.Components.SyncFusionControls;

public partial class DefaultSlider : SfSlider
{
    public DefaultSlider()
    {
        InitializeComponent();
    }
}
