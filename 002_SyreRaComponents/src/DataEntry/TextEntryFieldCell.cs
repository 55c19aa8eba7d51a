/*
 * A ViewCell, so it is meant for list or table views. It holds one label bound to MainText, with
 * 16 units of margin on both sides.
 */
namespace SyreRa.Components.DataEntry;

/// <summary>
/// A list row that shows MainText.
/// </summary>
public class TextEntryFieldCell : ViewCell
{
    public static readonly BindableProperty MainTextProperty = BindableProperty.Create(nameof(MainText),
        typeof(string), typeof(TextEntryFieldCell));

    public TextEntryFieldCell()
    {
        var label = new Label { VerticalOptions = LayoutOptions.Center, Margin = new Thickness(16, 0) };
        // The source is the cell itself, so the label shows MainText, not a property of the row's
        // binding context.
        label.SetBinding(Label.TextProperty, new Binding(nameof(MainText), source: this));
        View = label;
    }

    public string MainText
    {
        get => (string)GetValue(MainTextProperty);
        set => SetValue(MainTextProperty, value);
    }
}
