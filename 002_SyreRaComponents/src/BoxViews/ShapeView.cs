/*
 * A GraphicsView that acts as its own drawable and, in Draw, fills the area it is given according
 * to ShapeType in ShapeColor. The three bindable properties have no change callbacks, so setting
 * them only takes effect the next time the view draws.
 */
using SyreRa.Components.Enums;

namespace SyreRa.Components.BoxViews;

/// <summary>
/// A filled box, circle or oval in ShapeColor; Invalidate redraws it after a change.
/// </summary>
public class ShapeView : GraphicsView, IDrawable
{
    public static readonly BindableProperty ShapeColorProperty = BindableProperty.Create(nameof(ShapeColor),
        typeof(Color), typeof(ShapeView), Colors.Transparent);

    public static readonly BindableProperty ShapeTypeProperty = BindableProperty.Create(nameof(ShapeType),
        typeof(ShapeType), typeof(ShapeView), ShapeType.Box);

    public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius),
        typeof(float), typeof(ShapeView), 0f);

    public ShapeView()
    {
        // Acting as its own drawable lets Draw read the bindable properties directly.
        Drawable = this;
    }

    public Color ShapeColor
    {
        get => (Color)GetValue(ShapeColorProperty);
        set => SetValue(ShapeColorProperty, value);
    }

    public ShapeType ShapeType
    {
        get => (ShapeType)GetValue(ShapeTypeProperty);
        set => SetValue(ShapeTypeProperty, value);
    }

    public float CornerRadius
    {
        get => (float)GetValue(CornerRadiusProperty);
        set => SetValue(CornerRadiusProperty, value);
    }

    public void Draw(ICanvas canvas, RectF dirtyRect)
    {
        // The fill colour defaults to Transparent, so an unset ShapeColor draws nothing visible.
        canvas.FillColor = ShapeColor;

        switch (ShapeType)
        {
            case ShapeType.Circle:
                // The diameter is the shorter side and the circle is centred; a 100×60 area gives
                // size 60 at x = 50 − 30 = 20 and y = 30 − 30 = 0.
                var size = Math.Min(dirtyRect.Width, dirtyRect.Height);
                canvas.FillEllipse(dirtyRect.Center.X - size / 2, dirtyRect.Center.Y - size / 2, size, size);
                break;
            // For example, height 40 with CornerRadius 100 clamps the radius to 20, giving a pill
            // shape.
            case ShapeType.Oval:
                // Ends are half circles, so the corner radius is at most half the height.
                canvas.FillRoundedRectangle(dirtyRect, Math.Min(CornerRadius, dirtyRect.Height / 2));
                break;
            // Box, and any other value, uses CornerRadius as given; the default 0 gives square
            // corners.
            default:
                canvas.FillRoundedRectangle(dirtyRect, CornerRadius);
                break;
        }
    }
}
