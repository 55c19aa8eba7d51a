/*
 * Shows a red and a yellow count badge at the end edge of a 30-high grid, each a shape with its
 * number centred on it and hidden when the count is 0. Both counts are bindable. Their change
 * callbacks set the text, visibility, shape and width from the digit count. The red callback also
 * sets the yellow badge grid's right margin to match the red badge's width, which places yellow to
 * the left of red. The constructor builds the controls first because both callbacks use them.
 * Styles and colors are read by key from the application's resources.
 */
using System.Globalization;
using SyreRa.Components.BoxViews;
using SyreRa.Components.Enums;

namespace SyreRa.Components.Indicators;

public class Indicators : Grid
{
    public static readonly BindableProperty RedItemCountProperty = BindableProperty.Create(nameof(RedItemCount),
        typeof(int), typeof(Indicators), 0, BindingMode.TwoWay, null, AdjustRedIndicator);

    public static readonly BindableProperty YellowItemCountProperty = BindableProperty.Create(
        nameof(YellowItemCount), typeof(int), typeof(Indicators), 0, BindingMode.TwoWay, null,
        AdjustYellowIndicator);

    /// <summary>
    /// Right margin of the yellow badge grid for a red count of one, two, or three or more digits.
    /// </summary>
    private const int OneDigitMargin = 17;
    private const int ThreeDigitMargin = 23;
    private const int TwoDigitMargin = 20;

    /// <summary>
    /// Badge widths by digit count; height stays at OneDigitWidth, so one-digit badges are circles
    /// and wider ones ovals.
    /// </summary>
    private const int OneDigitWidth = 20;
    private const int ThreeDigitWidth = 32;
    private const int TwoDigitWidth = 26;

    public Indicators()
    {
        InitializeControls();

        // Pushes the current counts through the callbacks to set the initial state; with a red
        // count of 0 this replaces the yellow margin of 16 set in InitializeControls with 0.
        AdjustRedIndicator(this, 0, RedItemCount);
        AdjustYellowIndicator(this, 0, YellowItemCount);
    }

    public int RedItemCount
    {
        get => (int)GetValue(RedItemCountProperty);
        set => SetValue(RedItemCountProperty, value);
    }

    public int YellowItemCount
    {
        get => (int)GetValue(YellowItemCountProperty);
        set => SetValue(YellowItemCountProperty, value);
    }

    public ShapeView RedIndicator { get; set; }

    public Grid RedIndicatorGrid { get; set; }
    public Label RedIndicatorText { get; set; }
    public ShapeView YellowIndicator { get; set; }
    public Grid YellowIndicatorGrid { get; set; }
    public Label YellowIndicatorText { get; set; }

    private static void AdjustRedIndicator(BindableObject bindable, object oldValue, object newValue)
    {
        var indicators = (Indicators)bindable;
        var newItemCount = (int)newValue;

        // Invariant culture keeps the digits the same in every locale.
        indicators.RedIndicatorText.Text = newItemCount.ToString(CultureInfo.InvariantCulture);
        indicators.RedIndicatorText.IsVisible = newItemCount != 0;
        indicators.RedIndicator.IsVisible = newItemCount != 0;


        indicators.RedIndicator.ShapeType = newItemCount < 10 ? ShapeType.Circle : ShapeType.Oval;
        // e.g. 5 gives 20, 42 gives 26 and 150 gives 32; a negative count also gets the one-digit
        // width and stays visible.
        indicators.RedIndicator.WidthRequest = newItemCount >= 10 
            ? newItemCount >= 100 
                ? ThreeDigitWidth 
                : TwoDigitWidth 
            : OneDigitWidth;

        switch (newItemCount)
        {
            // With no red badge the yellow grid gets no margin; otherwise it moves left by 17, 20
            // or 23.
            case 0:
                indicators.YellowIndicatorGrid.Margin = new Thickness(0, 0, 0, 0);
                break;
            case < 10:
                indicators.YellowIndicatorGrid.Margin = new Thickness(0, 0, OneDigitMargin, 0);
                break;
            default:
                // CornerRadius is set only here; when the count falls back under 10 only ShapeType
                // returns to Circle, and the radius stays 50.
                indicators.RedIndicator.CornerRadius = 50;
                indicators.YellowIndicatorGrid.Margin =
                    newItemCount >= 100 ? new Thickness(0, 0, ThreeDigitMargin, 0) : new Thickness(0, 0, TwoDigitMargin, 0);
                break;
        }

        indicators.RedIndicator.Invalidate();
    }

    private static void AdjustYellowIndicator(BindableObject bindable, object oldValue, object newValue)
    {
        var indicators = (Indicators)bindable;
        var newItemCount = (int)newValue;

        indicators.YellowIndicatorText.Text = newItemCount.ToString(CultureInfo.InvariantCulture);
        indicators.YellowIndicatorText.IsVisible = newItemCount != 0;
        indicators.YellowIndicator.IsVisible = newItemCount != 0;


        indicators.YellowIndicator.ShapeType = newItemCount < 10 ? ShapeType.Circle : ShapeType.Oval;
        indicators.YellowIndicator.WidthRequest = newItemCount >= 10
            ? newItemCount >= 100
                ? ThreeDigitWidth
                : TwoDigitWidth
            : OneDigitWidth;
        
        // As with red, the radius is set for two or more digits and is not reset when the count
        // drops.
        if (newItemCount >= 10) indicators.YellowIndicator.CornerRadius = 50;

        indicators.YellowIndicator.Invalidate();
    }

    private void InitializeControls()
    {
        HeightRequest = 30;
        YellowIndicatorGrid = new Grid
        {
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Center,
            Margin = new Thickness(0, 0, 16, 0)
        };

        RedIndicatorGrid = new Grid
        {
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Center
        };

        // The casts need these resource keys to exist in Application.Current.Resources when the
        // control is built.
        YellowIndicatorText = new Label
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            Style = (Style)Application.Current.Resources["YellowIndicatorTextStyle"],
            IsVisible = false
        };

        RedIndicatorText = new Label
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            Style = (Style)Application.Current.Resources["RedIndicatorTextStyle"],
            IsVisible = false
        };

        RedIndicator = new ShapeView
        {
            ShapeColor = (Color)Application.Current.Resources["Red100"],
            ShapeType = ShapeType.Circle,
            IsVisible = false,
            WidthRequest = OneDigitWidth,
            HeightRequest = OneDigitWidth
        };

        YellowIndicator = new ShapeView
        {
            ShapeColor = (Color)Application.Current.Resources["Orange100"],
            ShapeType = ShapeType.Circle,
            IsVisible = false,
            WidthRequest = OneDigitWidth,
            HeightRequest = OneDigitWidth
        };
        
        // Both badge grids sit in the same single cell; red is added later, so it draws above
        // yellow where they meet.
        Children.Add(YellowIndicatorGrid);
        Children.Add(RedIndicatorGrid);

        // The shape is added first and the label second, so the number draws on top of its shape.
        YellowIndicatorGrid.Children.Add(YellowIndicator);
        YellowIndicatorGrid.Children.Add(YellowIndicatorText);
        
        RedIndicatorGrid.Children.Add(RedIndicator);
        RedIndicatorGrid.Children.Add(RedIndicatorText);
        
    }
}
