/*
 * Places a label and a switch in an Auto/Star grid. The label text, the switch state and the
 * switch's enabled flag follow properties on this view, while the remaining setters write straight
 * into the inner controls.
 */
namespace SyreRa.Components.DataEntry;

/// <summary>
/// One row: MainText on the left and a switch on the right bound two-way to IsToggled.
/// </summary>
public class ToggleEntryFieldCell : ContentView
{
    public static readonly BindableProperty MainTextProperty = BindableProperty.Create(nameof(MainText),
        typeof(string), typeof(ToggleEntryFieldCell));

    public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(nameof(IsToggled),
        typeof(bool), typeof(ToggleEntryFieldCell), false, BindingMode.TwoWay);

    private readonly Label _mainTextLabel = new() { VerticalOptions = LayoutOptions.Center };
    /// <summary>
    /// End alignment in the Star column puts the switch at the right edge, however wide the label
    /// is.
    /// </summary>
    private readonly Switch _toggleSwitch = new() { HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center };

    public ToggleEntryFieldCell()
    {
        _mainTextLabel.SetBinding(Label.TextProperty, new Binding(nameof(MainText), source: this));
        _toggleSwitch.SetBinding(Switch.IsToggledProperty, new Binding(nameof(IsToggled), BindingMode.TwoWay, source: this));
        // The unqualified IsEnabledProperty is the inherited visual-element property, so disabling
        // the cell also disables the switch.
        _toggleSwitch.SetBinding(IsEnabledProperty, new Binding(nameof(IsEnabled), source: this));

        var grid = new Grid { ColumnDefinitions = { new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star) } };
        grid.Add(_mainTextLabel, 0);
        grid.Add(_toggleSwitch, 1);
        Content = grid;
    }

    public string MainText
    {
        get => (string)GetValue(MainTextProperty);
        set => SetValue(MainTextProperty, value);
    }

    public bool IsToggled
    {
        get => (bool)GetValue(IsToggledProperty);
        set => SetValue(IsToggledProperty, value);
    }

    public string MainTextAutomationId { set => _mainTextLabel.AutomationId = value; }

    public string ToggleSwitchAutomationId { set => _toggleSwitch.AutomationId = value; }

    public Style MainTextStyle { set => _mainTextLabel.Style = value; }

    /// <summary>
    /// Fixes the label's width, which in turn sets the width of the Auto column.
    /// </summary>
    public double MainTextLabelWidth { set => _mainTextLabel.WidthRequest = value; }
}
