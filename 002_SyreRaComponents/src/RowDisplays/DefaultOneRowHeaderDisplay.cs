/*
 * Builds a one-line section header in code: a label that fills the row and a fixed 24 by 24 image
 * at its right edge, in a two-column grid at least 40 high. The inner controls are bound to the
 * view's own bindable properties with the view itself as source, so they follow those properties
 * whatever BindingContext the header has. A tap on the image runs RightImageCommand with no
 * parameter. The set-only properties at the end write directly into the inner controls for fonts,
 * line breaking and automation IDs.
 */
using System.Windows.Input;

namespace SyreRa.Components.RowDisplays;

/// <summary>
/// A section header row: HeaderText, and on the right RightImageSource while RightImageVisibility;
/// tapping the image runs RightImageCommand.
/// </summary>
public class DefaultOneRowHeaderDisplay : ContentView
{
    public static readonly BindableProperty HeaderTextProperty = BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(DefaultOneRowHeaderDisplay));
    public static readonly BindableProperty RightImageSourceProperty = BindableProperty.Create(nameof(RightImageSource), typeof(ImageSource), typeof(DefaultOneRowHeaderDisplay));
    public static readonly BindableProperty RightImageVisibilityProperty = BindableProperty.Create(nameof(RightImageVisibility), typeof(bool), typeof(DefaultOneRowHeaderDisplay), true);
    public static readonly BindableProperty RightImageCommandProperty = BindableProperty.Create(nameof(RightImageCommand), typeof(ICommand), typeof(DefaultOneRowHeaderDisplay));

    private readonly Label _headerLabel = new() { VerticalOptions = LayoutOptions.Center, LineBreakMode = LineBreakMode.TailTruncation, Margin = new Thickness(16, 0, 8, 0) };
    private readonly Microsoft.Maui.Controls.Image _rightImage = new() { WidthRequest = 24, HeightRequest = 24, Margin = new Thickness(0, 0, 16, 0), VerticalOptions = LayoutOptions.Center };

    public DefaultOneRowHeaderDisplay()
    {
        // Each binding names this view as source; without it the path would be looked up on the
        // BindingContext instead of on the header's own properties.
        _headerLabel.SetBinding(Label.TextProperty, new Binding(nameof(HeaderText), source: this));
        _rightImage.SetBinding(Microsoft.Maui.Controls.Image.SourceProperty, new Binding(nameof(RightImageSource), source: this));
        _rightImage.SetBinding(IsVisibleProperty, new Binding(nameof(RightImageVisibility), source: this));

        var tap = new TapGestureRecognizer();
        tap.Tapped += (_, _) =>
        {
            // The command gets null for both CanExecute and Execute; with no command, or one that
            // refuses, the tap does nothing.
            if (RightImageCommand?.CanExecute(null) == true) RightImageCommand.Execute(null);
        };
        _rightImage.GestureRecognizers.Add(tap);

        // The star column gives the label all the width the image leaves, and tail truncation cuts
        // longer text with an ellipsis instead of wrapping it.
        var grid = new Grid { ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) }, MinimumHeightRequest = 40 };
        grid.Add(_headerLabel, 0);
        grid.Add(_rightImage, 1);
        Content = grid;
    }

    public string HeaderText { get => (string)GetValue(HeaderTextProperty); set => SetValue(HeaderTextProperty, value); }
    public ImageSource RightImageSource { get => (ImageSource)GetValue(RightImageSourceProperty); set => SetValue(RightImageSourceProperty, value); }
    public bool RightImageVisibility { get => (bool)GetValue(RightImageVisibilityProperty); set => SetValue(RightImageVisibilityProperty, value); }
    public ICommand RightImageCommand { get => (ICommand)GetValue(RightImageCommandProperty); set => SetValue(RightImageCommandProperty, value); }

    /// <summary>
    /// These setters have no bindable property behind them, so they cannot be bound or read back
    /// and only take a value assigned directly.
    /// </summary>
    public string HeaderTextAutomationId { set => _headerLabel.AutomationId = value; }
    public string RightImageAutomationId { set => _rightImage.AutomationId = value; }
    public string HeaderTextFontFamily { set => _headerLabel.FontFamily = value; }
    public double HeaderTextFontSize { set => _headerLabel.FontSize = value; }
    public LineBreakMode HeaderLabelLineBreakMode { set => _headerLabel.LineBreakMode = value; }
    public TextAlignment HeaderTextVerticalAlignment { set => _headerLabel.VerticalTextAlignment = value; }
}
