/*
 * Sets an Android TextView's typeface from a font weight name read off the element. The typeface
 * is applied when the effect attaches and again after every property change on the element,
 * whichever property changed. Names are matched against fixed spellings and mapped to system
 * sans-serif families or style flags.
 */
using System.ComponentModel;
using SyreRa.Components.Android.Renderers.Effects;
using SyreRa.Components.Effects;
using SyreRa.Core.Entities.Extensions;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Widget;
using Microsoft.Maui.Controls.Platform;
using AndroidResource = Android.Resource;

namespace SyreRa.Components.Android.Renderers.Effects;

public class FontWeightEffect:PlatformEffect
{
    protected override void OnAttached()
    {
        UpdateFont();
    }

    protected override void OnElementPropertyChanged(PropertyChangedEventArgs e)
    {
        base.OnElementPropertyChanged(e);

        UpdateFont();
    }

    private void UpdateFont()
    {
        if (Control is not TextView textView)
            return;

        // A null weight leaves the current typeface untouched; any non-null string, even an
        // unknown one, replaces it.
        var fontWeight = SyreRa.Components.Effects.FontWeight.GetFontWeight(Element);

        if (fontWeight is not null)
            SetAndroidFontFamily(textView, fontWeight);
    }

    protected override void OnDetached()
    {
    }

    /// <summary>
    /// Matching is by exact string, so only the listed casings count: "BOLD" or "ExtraBold" falls
    /// to the default. Bold and Italic use a style flag on plain sans-serif, while the other
    /// weights pick a family by name.
    /// </summary>
    private static void SetAndroidFontFamily(TextView textView, string fontWeight)
    {
        switch (fontWeight)
        {
            case "UltraLight" or "Ultralight" or "ultralight" or "Thin" or "thin":
                textView.SetTypeface(Typeface.Create("sans-serif-thin", TypefaceStyle.Normal), TypefaceStyle.Normal);
                break;
            case "Light" or "light":
                textView.SetTypeface(Typeface.Create("sans-serif-light", TypefaceStyle.Normal), TypefaceStyle.Normal);
                break;
            case "Regular" or "regular":
                textView.SetTypeface(Typeface.Create("sans-serif", TypefaceStyle.Normal), TypefaceStyle.Normal);
                break;
            case "Medium" or "medium" or "SemiBold" or "Semibold" or "semibold":
                textView.SetTypeface(Typeface.Create("sans-serif-medium", TypefaceStyle.Normal), TypefaceStyle.Normal);
                break;
            case "Bold" or "bold":
                textView.SetTypeface(Typeface.Create("sans-serif", TypefaceStyle.Bold), TypefaceStyle.Bold);
                break;
            case "Heavy" or "heavy" or "Black" or "black":
                textView.SetTypeface(Typeface.Create("sans-serif-black", TypefaceStyle.Normal), TypefaceStyle.Normal);
                break;
            case "Italic" or "italic":
                textView.SetTypeface(Typeface.Create("sans-serif", TypefaceStyle.Italic), TypefaceStyle.Italic);
                break;
            default:
                // Unmatched names, including an empty string, get sans-serif-light, the same as
                // Light.
                textView.SetTypeface(Typeface.Create("sans-serif-light", TypefaceStyle.Normal), TypefaceStyle.Normal);
                break;
        }
    }

    internal static void Init()
    {
    }
}
