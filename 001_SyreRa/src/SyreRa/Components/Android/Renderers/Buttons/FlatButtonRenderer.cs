/*
 * Renders a button on Android through the compatibility ButtonRenderer and, when an element is
 * attached, copies its text color onto the native control; drawing passes straight to the base
 * class.
 */
using SyreRa.Components.Android.Renderers.Buttons;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using Microsoft.Maui.Controls.Compatibility.Platform.Android.AppCompat;
using Microsoft.Maui.Controls.Platform;
using static Microsoft.Maui.Controls.Compatibility.Platform.Android.ColorExtensions;
using Color = Microsoft.Maui.Graphics.Color;
using Colors = Microsoft.Maui.Graphics.Colors;
using Button = Microsoft.Maui.Controls.Button;

namespace SyreRa.Components.Android.Renderers.Buttons;

public class FlatButtonRenderer : ButtonRenderer
{
    public FlatButtonRenderer(Context context) : base(context)
    {
    }

    protected override void OnDraw(global::Android.Graphics.Canvas canvas)
    {
        base.OnDraw(canvas);
    }
    
    protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
    {
        base.OnElementChanged(e);

        // Element is null while the renderer is being detached from its element, and both checks
        // keep the color copy from reading a null reference.
        if (Element is null || Control is null)
            return;
        
        if(Element.TextColor != null)
                Control.SetTextColor(Element.TextColor.ToAndroid());
    }
}
