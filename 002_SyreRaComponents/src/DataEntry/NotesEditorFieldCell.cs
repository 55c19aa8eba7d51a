/*
 * Wraps one Editor whose text, placeholder and read-only state are bound to this view's own
 * properties, so callers bind to the cell rather than to the editor. MaxLength reaches the editor
 * through a change callback that turns non-positive values into no limit.
 */
namespace SyreRa.Components.DataEntry;

/// <summary>
/// A multi-line notes editor bound two-way to EditorText, cut to MaxLength characters (0 means no
/// limit); IsEditorDisabled makes it read-only.
/// </summary>
public class NotesEditorFieldCell : ContentView
{
    /// <summary>
    /// TwoWay by default, so a binding set on the cell without a mode still receives the typed
    /// text.
    /// </summary>
    public static readonly BindableProperty EditorTextProperty = BindableProperty.Create(nameof(EditorText),
        typeof(string), typeof(NotesEditorFieldCell), null, BindingMode.TwoWay);

    public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength),
        typeof(int), typeof(NotesEditorFieldCell), 0,
        propertyChanged: (bindable, _, newValue) => ((NotesEditorFieldCell)bindable)._editor.MaxLength = (int)newValue > 0 ? (int)newValue : int.MaxValue);

    public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder),
        typeof(string), typeof(NotesEditorFieldCell));

    public static readonly BindableProperty IsEditorDisabledProperty = BindableProperty.Create(nameof(IsEditorDisabled),
        typeof(bool), typeof(NotesEditorFieldCell), false);

    /// <summary>
    /// TextChanges lets the editor grow as lines are added; the 12-unit side margins inset it from
    /// the cell edges.
    /// </summary>
    private readonly Editor _editor = new() { AutoSize = EditorAutoSizeOption.TextChanges, Margin = new Thickness(12, 0) };

    public NotesEditorFieldCell()
    {
        // Two-way with the cell as source, so typing updates EditorText and setting EditorText
        // replaces the editor's text.
        _editor.SetBinding(Editor.TextProperty, new Binding(nameof(EditorText), BindingMode.TwoWay, source: this));
        _editor.SetBinding(Editor.PlaceholderProperty, new Binding(nameof(Placeholder), source: this));
        // Disabling maps to IsReadOnly on the editor rather than to IsEnabled.
        _editor.SetBinding(Editor.IsReadOnlyProperty, new Binding(nameof(IsEditorDisabled), source: this));
        Content = _editor;
    }

    public string EditorText
    {
        get => (string)GetValue(EditorTextProperty);
        set => SetValue(EditorTextProperty, value);
    }

    public int MaxLength
    {
        get => (int)GetValue(MaxLengthProperty);
        set => SetValue(MaxLengthProperty, value);
    }

    public string Placeholder
    {
        get => (string)GetValue(PlaceholderProperty);
        set => SetValue(PlaceholderProperty, value);
    }

    public bool IsEditorDisabled
    {
        get => (bool)GetValue(IsEditorDisabledProperty);
        set => SetValue(IsEditorDisabledProperty, value);
    }

    /// <summary>
    /// Setting true requests focus for the editor; false leaves focus as it is.
    /// </summary>
    public bool HasInitialFocus { set { if (value) _editor.Focus(); } }
}
