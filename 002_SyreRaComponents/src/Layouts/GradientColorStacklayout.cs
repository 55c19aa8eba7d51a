/*
 * Paints a vertical two-stop gradient from StartColor to EndColor, rebuilding the brush whenever
 * either color changes.
 */
namespace SyreRa.Components.Layouts;

/// <summary>
/// Stack layout whose background runs from StartColor at the top to EndColor at the bottom.
/// </summary>
public class GradientColorStacklayout : StackLayout
{
    public static readonly BindableProperty StartColorProperty = BindableProperty.Create(nameof(StartColor),
        typeof(Color), typeof(GradientColorStacklayout), Colors.Transparent, propertyChanged: OnColorChanged);

    public static readonly BindableProperty EndColorProperty = BindableProperty.Create(nameof(EndColor),
        typeof(Color), typeof(GradientColorStacklayout), Colors.Transparent, propertyChanged: OnColorChanged);

    public Color StartColor
    {
        get => (Color)GetValue(StartColorProperty);
        set => SetValue(StartColorProperty, value);
    }

    public Color EndColor
    {
        get => (Color)GetValue(EndColorProperty);
        set => SetValue(EndColorProperty, value);
    }

    private static void OnColorChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var layout = (GradientColorStacklayout)bindable;
        // Both colors are read from the view rather than from newValue, so one callback serves
        // both properties. Points (0,0) to (0,1) run the gradient from top to bottom, with stops
        // at offsets 0 and 1.
        layout.Background = new LinearGradientBrush(
            new GradientStopCollection { new(layout.StartColor, 0), new(layout.EndColor, 1) },
            new Point(0, 0), new Point(0, 1));
    }
}
