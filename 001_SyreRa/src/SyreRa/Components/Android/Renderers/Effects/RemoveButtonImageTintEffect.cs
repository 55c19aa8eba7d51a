/*
 * Works on a MAUI button whose image comes from a file: the image is loaded as an Android
 * drawable, given a transparent tint in Add mode and set as the native control's foreground.
 */
using Android.Content.Res;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;
using Button = Microsoft.Maui.Controls.Button;
using Drawable = Android.Graphics.Drawables.Drawable;
using AColor = Android.Graphics.Color;
using Colors = Microsoft.Maui.Graphics.Colors;
using FileImageSource = Microsoft.Maui.Controls.FileImageSource;
using PorterDuff = Android.Graphics.PorterDuff;
using InvalidOperationException = System.InvalidOperationException;

namespace SyreRa.Components.Android.Renderers.Effects;

public class RemoveButtonImageTintEffect : PlatformEffect
{
    protected override void OnAttached()
    {
        // A non-button element, a button without an image, or an image from any source other than
        // a file all throw, so the effect fails when it is attached.
        if (Element is not Button buttonEntry || buttonEntry.ImageSource is null ||
            buttonEntry.ImageSource is not FileImageSource)
            throw new InvalidOperationException("RemoveButtonImageTintEffect can only be applied on a Buttons");

        if (buttonEntry.ImageSource is FileImageSource fileImageSource)
        {
            var imagePath = fileImageSource.File;
            Drawable drawable = ResourceManager.GetDrawable(Control.Context!, imagePath);
            drawable.SetTint((int) Colors.Transparent.ToAndroid());
            drawable.SetTintMode(PorterDuff.Mode.Add);
            Control.Foreground = drawable;
        }
    }

    protected override void OnDetached()
    {
    }
}
