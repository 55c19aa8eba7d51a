namespace SyreRa.Components.Toolbar;

/// <summary>
/// Hides the item by blanking its text and disabling it, because a ToolbarItem is not removed here
/// from its page's collection.
/// </summary>
public class HideableToolbarItem : ToolbarItem
{
    /// <summary>
    /// Check to see if the ToolbarItem is visible, if not, change the item's text to string.Empty, and if it is then change the item's text back to the original text.
    /// </summary>
    public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(
        nameof(IsVisible),
        typeof(bool),
        typeof(HideableToolbarItem),
        defaultValue: true,
        defaultBindingMode: BindingMode.TwoWay,
        propertyChanged: (bindable, _, newValue) =>
        {
            var toolbarItem = (HideableToolbarItem)bindable;
            var boolValueNew = (bool)newValue;
            toolbarItem.IsEnabled = boolValueNew;
            // Writing Text fires OnPropertyChanged below, but the empty string is filtered there,
            // so the saved text survives hiding.
            toolbarItem.Text = boolValueNew ? toolbarItem._originalText : string.Empty; // this changes what's displayed as the toolbar item
        });

    public bool IsVisible
    {
        get => (bool)GetValue(IsVisibleProperty);
        set => SetValue(IsVisibleProperty, value);
    }

    private string _originalText = string.Empty;

    protected override void OnPropertyChanged(string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        // An empty Text is never recorded, so hiding cannot overwrite the saved text. A side
        // effect is that deliberately clearing the text while visible keeps the old value for the
        // next show.
        if (propertyName == "Text" && Text != string.Empty)
            _originalText = Text;
    }
}
