/*
 * Lays a check box and a wrapping label side by side in a two-column grid. The label follows Text
 * through a binding to this view. The box is bound by path to the inherited binding context, but
 * only once IsCheckedProperty is set.
 */
namespace SyreRa.Components.DataEntry;

/// <summary>
/// One row: a check box and the Text beside it. IsCheckedProperty names the binding-context
/// property the box is bound to two-way.
/// </summary>
public class DefaultOneRowCheckBoxDisplay : ContentView
{
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text),
        typeof(string), typeof(DefaultOneRowCheckBoxDisplay));

    private readonly Microsoft.Maui.Controls.CheckBox _checkBox = new() { VerticalOptions = LayoutOptions.Center };
    private readonly Label _textLabel = new() { VerticalOptions = LayoutOptions.Center, LineBreakMode = LineBreakMode.WordWrap };

    public DefaultOneRowCheckBoxDisplay()
    {
        // The source is this view itself, so the label shows Text whatever the binding context is.
        _textLabel.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));

        // The Auto column takes only the box's width, and the Star column gives all the rest to
        // the label, which wraps.
        var grid = new Grid { ColumnDefinitions = { new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star) } };
        grid.Add(_checkBox, 0);
        grid.Add(_textLabel, 1);
        Content = grid;
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    /// <summary>
    /// A plain pass-through to the box, not a bindable property. Writing it goes through the box,
    /// so an active two-way binding passes the value on to its source.
    /// </summary>
    public bool IsChecked
    {
        get => _checkBox.IsChecked;
        set => _checkBox.IsChecked = value;
    }

    public string IsCheckedProperty
    {
        get => _isCheckedProperty;
        set
        {
            _isCheckedProperty = value;
            // No source is given, so the path resolves on the box's inherited binding context.
            // Setting a new name replaces the earlier binding.
            _checkBox.SetBinding(Microsoft.Maui.Controls.CheckBox.IsCheckedProperty, new Binding(value, BindingMode.TwoWay));
        }
    }

    private string _isCheckedProperty;

    public string ErrorTextAutomationId { set => _textLabel.AutomationId = value; }
}
