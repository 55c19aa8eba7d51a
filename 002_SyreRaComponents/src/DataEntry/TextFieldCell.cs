namespace SyreRa.Components.DataEntry;

/// <summary>
/// One row: the prompt on the left, a text entry on the right bound two-way to TextEntryText,
/// cut to MaxLength characters (0 means no limit).
/// </summary>
public class TextFieldCell : ContentView
{
    public static readonly BindableProperty PromptLabelTextProperty = BindableProperty.Create(nameof(PromptLabelText),
        typeof(string), typeof(TextFieldCell));

    public static readonly BindableProperty TextEntryTextProperty = BindableProperty.Create(nameof(TextEntryText),
        typeof(string), typeof(TextFieldCell), null, BindingMode.TwoWay);

    public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength),
        typeof(int), typeof(TextFieldCell), 0,
        propertyChanged: (bindable, _, newValue) => ((TextFieldCell)bindable).TextEntry.MaxLength = (int)newValue > 0 ? (int)newValue : int.MaxValue);

    protected readonly Label PromptLabel = new() { VerticalOptions = LayoutOptions.Center, LineBreakMode = LineBreakMode.TailTruncation, Margin = new Thickness(16, 0, 0, 0) };
    protected readonly CustomReturnEntry TextEntry = new() { VerticalOptions = LayoutOptions.Center };

    public TextFieldCell()
    {
        PromptLabel.SetBinding(Label.TextProperty, new Binding(nameof(PromptLabelText), source: this));
        TextEntry.SetBinding(Entry.TextProperty, new Binding(nameof(TextEntryText), BindingMode.TwoWay, source: this));

        var grid = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(new GridLength(40, GridUnitType.Star)), new ColumnDefinition(new GridLength(60, GridUnitType.Star)) },
            HeightRequest = 50
        };
        grid.Add(PromptLabel, 0);
        grid.Add(TextEntry, 1);
        Content = grid;
    }

    public string PromptLabelText
    {
        get => (string)GetValue(PromptLabelTextProperty);
        set => SetValue(PromptLabelTextProperty, value);
    }

    public string TextEntryText
    {
        get => (string)GetValue(TextEntryTextProperty);
        set => SetValue(TextEntryTextProperty, value);
    }

    public int MaxLength
    {
        get => (int)GetValue(MaxLengthProperty);
        set => SetValue(MaxLengthProperty, value);
    }

    public string PromptLabelAutomationId { set => PromptLabel.AutomationId = value; }

    public string TextEntryAutomationId { get => TextEntry.AutomationId; set => TextEntry.AutomationId = value?.Trim(); }

    public Keyboard Keyboard { set => TextEntry.Keyboard = value; }

    /// <summary>
    /// Setting true requests focus for the entry; false leaves focus as it is.
    /// </summary>
    public bool HasInitialFocus { set { if (value) TextEntry.Focus(); } }

    /// <summary>
    /// Shows source's values: the prompt from promptLabelTextPath and the entry, two-way, from
    /// textEntryTextPath (a page binding a cell to one item of a list).
    /// </summary>
    public void UpdateBinding(object source, string promptLabelTextPath, string textEntryTextPath)
    {
        BindingContext = source;
        SetBinding(PromptLabelTextProperty, new Binding(promptLabelTextPath));
        SetBinding(TextEntryTextProperty, new Binding(textEntryTextPath, BindingMode.TwoWay));
    }

    /// <summary>
    /// Drops the bindings UpdateBinding made; the cell keeps the values it shows.
    /// </summary>
    public void RemoveBindings()
    {
        RemoveBinding(PromptLabelTextProperty);
        RemoveBinding(TextEntryTextProperty);
    }
}
