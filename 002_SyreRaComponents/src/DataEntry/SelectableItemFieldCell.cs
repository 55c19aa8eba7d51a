/*
 * Shows a prompt and the current value side by side, and turns a tap anywhere on the grid into
 * Command.Execute(CommandParameter). The labels follow bindable properties on this view. The
 * layout setters at the end write straight into the grid and labels and cannot be bound.
 */
using System.Windows.Input;

namespace SyreRa.Components.DataEntry;

/// <summary>
/// One row: the prompt on the left and the chosen value on the right; tapping the row runs
/// Command with CommandParameter (usually to open a selection page).
/// </summary>
public class SelectableItemFieldCell : ContentView
{
    public static readonly BindableProperty PromptLabelTextProperty = BindableProperty.Create(nameof(PromptLabelText),
        typeof(string), typeof(SelectableItemFieldCell));

    public static readonly BindableProperty DisplayValueLabelTextProperty = BindableProperty.Create(nameof(DisplayValueLabelText),
        typeof(string), typeof(SelectableItemFieldCell));

    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command),
        typeof(ICommand), typeof(SelectableItemFieldCell));

    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter),
        typeof(object), typeof(SelectableItemFieldCell));

    private readonly Grid _mainGrid;
    private readonly Label _promptLabel = new() { VerticalOptions = LayoutOptions.Center };
    /// <summary>
    /// End alignment with TailTruncation keeps a long value on one right-aligned line, cut off at
    /// its end.
    /// </summary>
    private readonly Label _displayValueLabel = new() { VerticalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.End, LineBreakMode = LineBreakMode.TailTruncation };

    public SelectableItemFieldCell()
    {
        _promptLabel.SetBinding(Label.TextProperty, new Binding(nameof(PromptLabelText), source: this));
        _displayValueLabel.SetBinding(Label.TextProperty, new Binding(nameof(DisplayValueLabelText), source: this));

        // A 300-wide row gives 120 to the prompt and 180 to the value. MinimumHeightRequest lets
        // the row grow past 50 when the prompt wraps, and the right padding keeps the value 16 off
        // the edge.
        _mainGrid = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(new GridLength(40, GridUnitType.Star)), new ColumnDefinition(new GridLength(60, GridUnitType.Star)) },
            MinimumHeightRequest = 50,
            Padding = new Thickness(0, 0, 16, 0)
        };
        _mainGrid.Add(_promptLabel, 0);
        _mainGrid.Add(_displayValueLabel, 1);

        // The recognizer sits on the grid, so taps on either label or on the space between them
        // reach it.
        var tap = new TapGestureRecognizer();
        tap.Tapped += (_, _) =>
        {
            // With a null Command the comparison gives null rather than true, so nothing runs.
            // CanExecute is asked with the same parameter that Execute receives.
            if (Command?.CanExecute(CommandParameter) == true) Command.Execute(CommandParameter);
        };
        _mainGrid.GestureRecognizers.Add(tap);
        Content = _mainGrid;
    }

    public string PromptLabelText
    {
        get => (string)GetValue(PromptLabelTextProperty);
        set => SetValue(PromptLabelTextProperty, value);
    }

    public string DisplayValueLabelText
    {
        get => (string)GetValue(DisplayValueLabelTextProperty);
        set => SetValue(DisplayValueLabelTextProperty, value);
    }

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    /// <summary>
    /// Replaces the whole default padding, including the 16 on the right.
    /// </summary>
    public Thickness MainGridPadding { set => _mainGrid.Padding = value; }

    public Thickness PromptLabelMargin { set => _promptLabel.Margin = value; }

    public Thickness DisplayLabelMargin { set => _displayValueLabel.Margin = value; }

    public LineBreakMode PromptLabelLineBreakMode { set => _promptLabel.LineBreakMode = value; }

    public Style DisplayValueLabelStyle { set => _displayValueLabel.Style = value; }
}
