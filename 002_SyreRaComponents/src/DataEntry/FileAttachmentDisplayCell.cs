/*
 * Shows one file name in a single label bound to this view's FileName, and holds Key as a separate
 * value for callers.
 */
namespace SyreRa.Components.DataEntry;

/// <summary>
/// Shows an attached file by its FileName; Key is the attachment it stands for.
/// </summary>
public class FileAttachmentDisplayCell : ContentView
{
    public static readonly BindableProperty FileNameProperty = BindableProperty.Create(nameof(FileName),
        typeof(string), typeof(FileAttachmentDisplayCell));

    public static readonly BindableProperty KeyProperty = BindableProperty.Create(nameof(Key),
        typeof(object), typeof(FileAttachmentDisplayCell));

    public FileAttachmentDisplayCell()
    {
        // MiddleTruncation cuts a long name in the middle, so its start and its extension stay
        // visible.
        var label = new Label { VerticalOptions = LayoutOptions.Center, LineBreakMode = LineBreakMode.MiddleTruncation };
        label.SetBinding(Label.TextProperty, new Binding(nameof(FileName), source: this));
        Content = label;
    }

    public string FileName
    {
        get => (string)GetValue(FileNameProperty);
        set => SetValue(FileNameProperty, value);
    }

    /// <summary>
    /// Typed as object, so any value can be attached; it is not displayed.
    /// </summary>
    public object Key
    {
        get => GetValue(KeyProperty);
        set => SetValue(KeyProperty, value);
    }
}
