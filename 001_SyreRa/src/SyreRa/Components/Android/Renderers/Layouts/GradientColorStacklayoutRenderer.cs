/*
 * Paints a GradientColorStacklayout with a two-color gradient running from top to bottom. On first
 * attach, OnElementChanged copies StartColor and EndColor from the element into private
 * properties, and SetBackground turns them into a GradientDrawable. The colors are read only at
 * that point, since no property-change handling is present.
 */
using Android.Content;
using Android.Graphics.Drawables;
using SyreRa.Components.Android.Renderers.Layouts;
using SyreRa.Components.Layouts;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;

namespace SyreRa.Components.Android.Renderers.Layouts;

public class GradientColorStacklayoutRenderer(global::Android.Content.Context context) : VisualElementRenderer<StackLayout>(context)
{
    private Color EndColor { get; set; }

    private Color StartColor { get; set; }

    protected override void OnElementChanged(ElementChangedEventArgs<StackLayout> e)
    {
        base.OnElementChanged(e);

        // Re-attachment (an old element exists) and detachment are skipped, so the background is
        // built once.
        if (e.OldElement is not null || Element is null)
        {
            return;
        }

        if (e.NewElement is not GradientColorStacklayout gradientLayout)
        {
            return;
        }

        // Any exception while reading the colors or building the drawable leaves the view's
        // existing background in place.
        try
        {
            StartColor = gradientLayout.StartColor;
            EndColor = gradientLayout.EndColor;
            SetBackground();
        }
        catch (System.Exception)
        {
            return;
        }
    }

    private void SetBackground()
    {
        var start = StartColor.ToAndroid();
        var end = EndColor.ToAndroid();

        // The first color sits at the top and the second at the bottom.
        var gradientColors = new int[] { (int)start, (int)end };
        Background = new GradientDrawable(GradientDrawable.Orientation.TopBottom, gradientColors);
    }
}
