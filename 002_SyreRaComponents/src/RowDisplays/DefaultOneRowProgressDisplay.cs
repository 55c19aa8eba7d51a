/*
 * Shows a name, a progress bar with its percentage as text, and a date line, stacked in that order
 * with 16 padding at the sides and 8 above and below. The two labels follow their bindable
 * properties through bindings to this view. The bar and percentage label are driven instead by the
 * change callback of ProgressPercentage, which converts the percentage with ToProgress. The
 * constructor runs that callback once itself, because a bindable property does not report its
 * default value as a change.
 */
namespace SyreRa.Components.RowDisplays;

/// <summary>
/// A row with FirstLabelDisplay (a name), a progress bar filled to ProgressPercentage (0 to 100)
/// with the percentage beside it, and ThirdLabelDisplay (a date) under them.
/// </summary>
public class DefaultOneRowProgressDisplay : ContentView
{
    public static readonly BindableProperty FirstLabelDisplayProperty = BindableProperty.Create(nameof(FirstLabelDisplay), typeof(string), typeof(DefaultOneRowProgressDisplay));
    public static readonly BindableProperty ThirdLabelDisplayProperty = BindableProperty.Create(nameof(ThirdLabelDisplay), typeof(string), typeof(DefaultOneRowProgressDisplay));
    public static readonly BindableProperty ProgressPercentageProperty = BindableProperty.Create(nameof(ProgressPercentage), typeof(double), typeof(DefaultOneRowProgressDisplay), 0d,
        propertyChanged: OnProgressPercentageChanged);

    private readonly ProgressBar _progressBar = new() { VerticalOptions = LayoutOptions.Center };
    private readonly Label _percentageLabel = new() { VerticalOptions = LayoutOptions.Center, Margin = new Thickness(8, 0, 0, 0) };

    public DefaultOneRowProgressDisplay()
    {
        var firstLabel = new Label { LineBreakMode = LineBreakMode.TailTruncation, FontAttributes = FontAttributes.Bold };
        firstLabel.SetBinding(Label.TextProperty, new Binding(nameof(FirstLabelDisplay), source: this));
        var thirdLabel = new Label { LineBreakMode = LineBreakMode.TailTruncation };
        thirdLabel.SetBinding(Label.TextProperty, new Binding(nameof(ThirdLabelDisplay), source: this));

        var progressGrid = new Grid { ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) } };
        progressGrid.Add(_progressBar, 0);
        progressGrid.Add(_percentageLabel, 1);

        Content = new VerticalStackLayout { Padding = new Thickness(16, 8), Spacing = 4, Children = { firstLabel, progressGrid, thirdLabel } };
        // Without this call the percentage label would stay empty until ProgressPercentage first
        // changes; with it the bar starts empty and the label reads 0%.
        OnProgressPercentageChanged(this, null, 0d);
    }

    public string FirstLabelDisplay { get => (string)GetValue(FirstLabelDisplayProperty); set => SetValue(FirstLabelDisplayProperty, value); }
    public string ThirdLabelDisplay { get => (string)GetValue(ThirdLabelDisplayProperty); set => SetValue(ThirdLabelDisplayProperty, value); }
    public double ProgressPercentage { get => (double)GetValue(ProgressPercentageProperty); set => SetValue(ProgressPercentageProperty, value); }

    /// <summary>
    /// The bar's fill (0 to 1) for a percentage; values outside 0 to 100 are held at the ends.
    /// </summary>
    public static double ToProgress(double percentage) => Math.Clamp(percentage, 0, 100) / 100;

    private static void OnProgressPercentageChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var display = (DefaultOneRowProgressDisplay)bindable;
        var percentage = (double)newValue;
        // Example: 42.6 gives a fill of 0.426, while 130 is held at 100 and gives 1.
        display._progressBar.Progress = ToProgress(percentage);
        // The label uses the value before clamping, rounded to a whole number in the current
        // culture: 42.6 shows 43%, and 130 shows 130% while the bar is full.
        display._percentageLabel.Text = percentage.ToString("0", CultureInfo.CurrentCulture) + "%";
    }
}
