/*
 * Shows CustomTextView as a native TextView with automatic linking, a theme link colour and an
 * optional font loaded from a file. Text and FontFamily are mapped on change, while text colour
 * and size are set only once, when the view is created. GetFontPath resolves the font family to a
 * file under the app's local Fonts folder.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Text.Util;
using Android.Util;
using Android.Views;
using Android.Widget;
using SyreRa.Components.Labels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using Graphics = Microsoft.Maui.Graphics;
using _Application = Microsoft.Maui.Controls.Application;
using File = System.IO.File;
using Path = System.IO.Path;
using Environment = System.Environment;

namespace SyreRa.Components.Android.Handlers;

public class CustomTextViewHandler : ViewHandler<CustomTextView, TextView>
{
    private static readonly Microsoft.Maui.PropertyMapper<CustomTextView, CustomTextViewHandler> CustomMapper =
        new(ViewMapper)
        {
            [nameof(CustomTextView.Text)] = MapText,
            [nameof(CustomTextView.FontFamily)] = MapFontFamily
        };

    public CustomTextViewHandler() : base(CustomMapper, null)
    {
    }

    protected override TextView CreatePlatformView()
    {
        // AutoLinkMask All turns web addresses, emails, phone numbers and map addresses in the
        // text into links.
        TextView control = new(Context)
        {
            LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent,
                ViewGroup.LayoutParams.WrapContent),
            AutoLinkMask = MatchOptions.All,
            Text = VirtualView?.Text ?? string.Empty
        };
        control.SetTextColor(VirtualView.TextColor.ToPlatform());
        // Uses the app resource PrimaryBlue when it is a Color, otherwise plain blue.
        control.SetLinkTextColor((_Application.Current?.Resources["PrimaryBlue"] as Microsoft.Maui.Graphics.Color ?? Microsoft.Maui.Graphics.Colors.Blue).ToPlatform());
        control.SetTextSize(ComplexUnitType.Sp, (float)VirtualView.FontSize);
        SetTypeface(control);
        return control;
    }

    public static void MapText(CustomTextViewHandler handler, CustomTextView view)
    {
        handler.PlatformView.Text = view.Text;
    }

    public static void MapFontFamily(CustomTextViewHandler handler, CustomTextView view)
    {
        handler.SetTypeface(handler.PlatformView);
    }

    private void SetTypeface(TextView control)
    {
        var fontFile = GetFontPath(FontFile.FromString(VirtualView.FontFamily));
        // If no font file is resolved or the file is missing, the current typeface stays in place.
        if (string.IsNullOrWhiteSpace(fontFile) || !File.Exists(fontFile)) return;
        var typeface = Typeface.CreateFromFile(fontFile);
        control.Typeface = typeface;
    }

    private static string GetFontPath(FontFile fontFile)
    {
        var fontsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Fonts");
        var path = Path.Combine(fontsPath, fontFile.FileName ?? string.Empty);

        // An explicit extension is appended without checking the file; SetTypeface does the
        // existence check.
        if (!string.IsNullOrWhiteSpace(fontFile.Extension))
        {
            return path + fontFile.Extension;
        }

        // Without an extension, each known font extension is tried in order and the first file
        // that exists is used. For example, the family Inter probes Fonts/Inter followed by each
        // extension.
        foreach (var ext in FontFile.Extensions)
        {
            var platformPath = path + ext;
            if (File.Exists(platformPath)) return platformPath;
        }

        return string.Empty;
    }
}
