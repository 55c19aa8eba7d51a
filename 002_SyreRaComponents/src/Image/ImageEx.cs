/*
 * An image cached on disk whose extended aspect value drives both the base Aspect and its own
 * measuring. Setting TrueAspect copies the Aspect member with the same name when one exists.
 * OnMeasure takes the image's unconstrained size. For Uniform it scales that size to fit the given
 * constraints while keeping its ratio. For None it halves the size, and any other value keeps the
 * natural size.
 */
using FFImageLoading.Cache;
using FFImageLoading.Maui;

namespace SyreRa.Components.Image;

public class ImageEx : CachedImage
{
    public static readonly BindableProperty TrueAspectProperty = BindableProperty.Create(nameof(TrueAspect),
        typeof(AspectEx), typeof(AspectEx), AspectEx.AspectFit, BindingMode.TwoWay,
        propertyChanged: OnAspectExPropertyChanged);

    public ImageEx()
    {
        CacheType = CacheType.Disk;
    }

    private static void OnAspectExPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var value = (AspectEx)newValue;
        // Matching is by enum name; MAUI's Aspect has no Uniform or None member, so those two
        // values leave Aspect as it was.
        if (Enum.TryParse(value.ToString(), out Aspect result)) ((ImageEx)bindable).Aspect = result;
    }

    public AspectEx TrueAspect
    {
        get => (AspectEx)GetValue(TrueAspectProperty);
        set => SetValue(TrueAspectProperty, value);
    }

    protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
    {
        // Measured with infinite constraints to get the natural size, which supplies the ratio
        // used below.
        var desiredSize = base.OnMeasure(double.PositiveInfinity, double.PositiveInfinity);

        // If anything inside throws, the natural size from base.OnMeasure is returned instead.
        try
        {
            switch (TrueAspect)
            {
                case AspectEx.Uniform:
                {
                    var ratio = desiredSize.Request.Width / desiredSize.Request.Height;
                    // constraint width only
                    if (double.IsInfinity(heightConstraint))
                    {
                        // None specified, give desired width          
                        if (double.IsInfinity(widthConstraint))
                        {
                            widthConstraint = desiredSize.Request.Width;
                            heightConstraint = desiredSize.Request.Height;
                        }
                        else
                        {
                            // Only width given: height follows the ratio, e.g. natural 200x100
                            // with width 50 gives height 25.
                            heightConstraint = widthConstraint * desiredSize.Request.Height / desiredSize.Request.Width;
                        }
                    }
                    else if (double.IsInfinity(widthConstraint))
                    {
                        widthConstraint = heightConstraint * desiredSize.Request.Width / desiredSize.Request.Height;
                    }
                    else
                    {
                        var constraintRatio = widthConstraint / heightConstraint;
                        // Both given: the side that limits the fit decides the scale. Natural
                        // 200x100 (ratio 2) in 100x100 (ratio 1) scales by 100/200 = 0.5 to give
                        // 100x50.
                        var scale = ratio >= constraintRatio
                            ? widthConstraint / desiredSize.Request.Width
                            : heightConstraint / desiredSize.Request.Height;
                        widthConstraint = desiredSize.Request.Width * scale;
                        heightConstraint = desiredSize.Request.Height * scale;
                    }

                    desiredSize = new SizeRequest(new Size(widthConstraint, heightConstraint));
                    break;
                }
                case AspectEx.None:
                    desiredSize = new SizeRequest(new Size(desiredSize.Request.Width / 2,
                        desiredSize.Request.Height / 2));
                    break;
            }
        }
        catch (Exception)
        {
        }

        return desiredSize;
    }
}
