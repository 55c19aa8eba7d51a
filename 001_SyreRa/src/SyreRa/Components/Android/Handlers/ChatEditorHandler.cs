/*
 * Creates the native multi-line chat input: a themed AppCompatEditText with a transparent
 * background tint, padding that depends on the Android API level, and height that grows with its
 * content.
 */
using AndroidX.AppCompat.View;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Widget;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using MAUI;

namespace SyreRa.Components.Android.Handlers;

public class ChatEditorHandler : EditorHandler
{
    protected override AppCompatEditText CreatePlatformView()
    {
        var control = new AppCompatEditText(new global::Android.Views.ContextThemeWrapper(Context, Resource.Style.FieldEditorTextStyle))
        {
            BackgroundTintList = global::Android.Content.Res.ColorStateList.ValueOf(global::Android.Graphics.Color.Transparent),
            Gravity = global::Android.Views.GravityFlags.Start | global::Android.Views.GravityFlags.CenterVertical,
        };

        control.SetLineSpacing(0f, 1f);
        // Below API level 29 the top, right and bottom padding is 8 dp; from 29 on it is 14 dp.
        // The left padding is 6 dp in both cases.
        if((int)global::Android.OS.Build.VERSION.SdkInt < 29)
        {
            control.SetPadding(Helper.DpToPx(6), Helper.DpToPx(8), Helper.DpToPx(8), Helper.DpToPx(8));
        }
        else
        {
            control.SetPadding(Helper.DpToPx(6), Helper.DpToPx(14), Helper.DpToPx(14), Helper.DpToPx(14));

        }
        control.SetMinLines(1);
        // With no line cap and one minimum line, the field grows as text wraps.
        control.SetMaxLines(int.MaxValue);

        return control;
    }
}
