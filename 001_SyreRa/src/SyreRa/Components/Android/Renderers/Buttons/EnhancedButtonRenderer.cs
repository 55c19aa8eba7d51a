using Android.Content;
using Android.Widget;
using SyreRa.Components.Android.Renderers.Buttons;
using SyreRa.Components.Buttons;
using Microsoft.Maui.Controls.Compatibility.Platform.Android.AppCompat;
using Microsoft.Maui.Controls.Platform;
using static Microsoft.Maui.Controls.Compatibility.Platform.Android.ColorExtensions;
using Color = Microsoft.Maui.Graphics.Color;
using Colors = Microsoft.Maui.Graphics.Colors;
using Exception = System.Exception;
using Button = Microsoft.Maui.Controls.Button;
using AColor = Android.Graphics.Color;

namespace SyreRa.Components.Android.Renderers.Buttons;

/// <summary>
/// Button renderer that copies Padding to the native button, turns off all caps and applies the
/// text color.
/// </summary>
public class EnhancedButtonRenderer : ButtonRenderer
{
    public EnhancedButtonRenderer(Context context) : base(context)
    {
    }

    /// <summary>
    /// Sets the padding of the button, turns off all caps and applies the text color.
    /// </summary>
    protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
    {
        base.OnElementChanged(e);

        UpdatePadding();
        // Android buttons show uppercase text by default; turning caps off keeps the text as
        // written.
        Control.SetAllCaps(false);

        if(Element?.TextColor != null)
            Control.SetTextColor(Element.TextColor.ToAndroid());
    }

    /// <summary>
    /// Delegate event for when the element (xaml) property has changed
    /// </summary>
    protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        base.OnElementPropertyChanged(sender, e);

        // Only Padding changes are handled here; a later TextColor change is not reapplied by this
        // method.
        if (e.PropertyName == "Padding")
            UpdatePadding();
    }

    /// <summary>
    /// Sets the padding of the control as per the values set in the padding property
    /// in the XAML. 
    /// </summary>
    private void UpdatePadding()
    {
        if (Element as EnhancedButton is not { } enhancedButton)
            return;

        // Padding values are scaled from dp to pixels by the screen density and cast to int, so
        // fractions are dropped.
        var density = Context.Resources.DisplayMetrics.Density;
        Control.SetPadding((int)(enhancedButton.Padding.Left * density), (int)(enhancedButton.Padding.Top * density), (int)(enhancedButton.Padding.Right * density), (int)(enhancedButton.Padding.Bottom * density));
    }
}
