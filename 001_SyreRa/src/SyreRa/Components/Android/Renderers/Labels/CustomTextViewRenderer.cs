/*
 * Shows a MAUI Editor as a plain, auto-linking Android TextView rather than an editable field. The
 * native view is created on the first element change; after that, any property change re-applies
 * link detection, size, colors and text, and a FontFamily change also reloads the typeface from a
 * font file in the app's local data folder.
 */
using System;
using System.ComponentModel;
using System.IO;
using CommunityToolkit.Mvvm.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Text.Util;
using Android.Util;
using Android.Views;
using Android.Widget;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Components.Android.Renderers.Labels;
using SyreRa.Components.Labels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;
using Color = Microsoft.Maui.Graphics.Color;
using Colors = Microsoft.Maui.Graphics.Colors;
using Exception = System.Exception;
using TextView = Android.Widget.TextView;

namespace SyreRa.Components.Android.Renderers.Labels;

public class CustomTextViewRenderer : ViewRenderer<Editor, TextView>
{
    /// <summary>
    /// Kept from the constructor to build the TextView later.
    /// </summary>
    private readonly Context _context;

    public CustomTextViewRenderer(Context context) : base(context)
    {
        _context = context;
    }

    protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
    {
        base.OnElementChanged(e);

        InitializeControlAndUpdateText();
    }

    protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        base.OnElementPropertyChanged(sender, e);

        UpdateText();

        if (e.PropertyName == Editor.FontFamilyProperty.PropertyName)
            SetTypefaceForControl();
    }

    private void InitializeControlAndUpdateText()
    {
        if (Control is null)
        {
            // The view wraps its content in both directions.
            var linearLayoutParams = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            var textView = new TextView(_context)
            {
                LayoutParameters = linearLayoutParams
            };

            SetNativeControl(textView);
        }

        UpdateText();
        SetTypefaceForControl();
    }

    private void UpdateText()
    {
        // Only CustomTextView elements are shown; any other Editor leaves the view untouched.
        if (Element is not CustomTextView customTextView || this.Control.IsNull())
            return;

        // Set auto link mask for hyperlinks
        //@formatter:off
        MatchOptions autoLink = 
            MatchOptions.WebUrls | 
            MatchOptions.EmailAddresses |
            MatchOptions.PhoneNumbers |
            MatchOptions.MapAddresses;
        //@formatter:on
        
        Control.AutoLinkMask = autoLink;

        // Set text size in scale-independent pixels
        Control!.SetTextSize(ComplexUnitType.Sp, (float)customTextView.FontSize);

        Control.SetTextColor(Element.TextColor.ToAndroid());

        // Links use the app resource PrimaryBlue when it holds a Color, otherwise plain blue.
        Control?.SetLinkTextColor((Application.Current?.Resources["PrimaryBlue"] as Color ?? Colors.Blue).ToAndroid());

        // Set text after setting the link text color
        if (!((Editor) customTextView).Text.IsBlank())
            Control!.Text = ((Editor) customTextView).Text; 
    }

    private void SetTypefaceForControl()
    {
        // Returns early unless the resolved path names an existing file, so a missing font leaves
        // the current typeface in place.
        var fontFilePath = GetFontPath(FontFile.FromString(Element.FontFamily));

        if (string.IsNullOrWhiteSpace(fontFilePath))
            return;

        if (!File.Exists(fontFilePath))
            return;

        var newTypeface = Typeface.CreateFromFile(fontFilePath);
        Control.Typeface = newTypeface;
    }

    /// <summary>
    /// Builds LocalApplicationData/Fonts/&lt;FileName&gt;. A given extension is appended directly,
    /// e.g. FileName "Inter" with Extension ".ttf" gives .../Fonts/Inter.ttf. Without one, each
    /// entry of FontFile.Extensions is tried in order and the first existing file wins; if none
    /// exists, the path comes back with no extension.
    /// </summary>
    private static string GetFontPath(FontFile fontFile)
    {
        var fontFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Fonts", fontFile.FileName ?? string.Empty);

        if (!string.IsNullOrWhiteSpace(fontFile.Extension))
            fontFilePath += fontFile.Extension;
        else
        {
            foreach (var fontExtension in FontFile.Extensions)
            {
                var filePath = fontFilePath + fontExtension;
                if (File.Exists(filePath))
                {
                    fontFilePath = filePath;
                    break;
                }
            }
        }

        return fontFilePath;
    }
}
