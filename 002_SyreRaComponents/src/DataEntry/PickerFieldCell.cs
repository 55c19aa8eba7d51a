/*
 * Pairs a prompt label with a picker in a 40/60 grid. The picker's items, selection and display
 * text all come from this view's bindable properties, so callers bind to the cell. SelectedItem
 * flows both ways between the picker and whatever is bound to the cell.
 */
using System.Collections;

namespace SyreRa.Components.DataEntry;

/// <summary>
/// One row: the prompt on the left, a picker over PickerSource on the right that shows each
/// item's PickerItemDisplayPropertyName and keeps SelectedItem two-way.
/// </summary>
public class PickerFieldCell : ContentView
{
    public static readonly BindableProperty PromptLabelTextProperty = BindableProperty.Create(nameof(PromptLabelText),
        typeof(string), typeof(PickerFieldCell));

    public static readonly BindableProperty PickerSourceProperty = BindableProperty.Create(nameof(PickerSource),
        typeof(IList), typeof(PickerFieldCell));

    /// <summary>
    /// TwoWay by default, so a choice made in the picker reaches a binding set on the cell without
    /// a mode.
    /// </summary>
    public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem),
        typeof(object), typeof(PickerFieldCell), null, BindingMode.TwoWay);

    /// <summary>
    /// Null or empty clears ItemDisplayBinding, so the picker falls back to each item's ToString.
    /// Any other name becomes a binding path evaluated on every item.
    /// </summary>
    public static readonly BindableProperty PickerItemDisplayPropertyNameProperty = BindableProperty.Create(nameof(PickerItemDisplayPropertyName),
        typeof(string), typeof(PickerFieldCell), null,
        propertyChanged: (bindable, _, newValue) => ((PickerFieldCell)bindable)._picker.ItemDisplayBinding =
            string.IsNullOrEmpty((string)newValue) ? null : new Binding((string)newValue));

    private readonly Label _promptLabel = new() { VerticalOptions = LayoutOptions.Center, Margin = new Thickness(16, 0, 0, 0) };
    /// <summary>
    /// Bound through Picker's own properties below, so it is used here as a Picker.
    /// </summary>
    private readonly BorderlessPicker _picker = new() { VerticalOptions = LayoutOptions.Center };

    public PickerFieldCell()
    {
        _promptLabel.SetBinding(Label.TextProperty, new Binding(nameof(PromptLabelText), source: this));
        _picker.SetBinding(Picker.ItemsSourceProperty, new Binding(nameof(PickerSource), source: this));
        // Two-way with the cell as source: picking an item updates SelectedItem, and setting
        // SelectedItem on the cell selects that item in the picker.
        _picker.SetBinding(Picker.SelectedItemProperty, new Binding(nameof(SelectedItem), BindingMode.TwoWay, source: this));

        // Star weights 40 and 60 split the width, so a 300-wide cell gives the prompt 120 and the
        // picker 180. The row asks for a height of 50.
        var grid = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(new GridLength(40, GridUnitType.Star)), new ColumnDefinition(new GridLength(60, GridUnitType.Star)) },
            HeightRequest = 50
        };
        grid.Add(_promptLabel, 0);
        grid.Add(_picker, 1);
        Content = grid;
    }

    public string PromptLabelText
    {
        get => (string)GetValue(PromptLabelTextProperty);
        set => SetValue(PromptLabelTextProperty, value);
    }

    public IList PickerSource
    {
        get => (IList)GetValue(PickerSourceProperty);
        set => SetValue(PickerSourceProperty, value);
    }

    public object SelectedItem
    {
        get => GetValue(SelectedItemProperty);
        set => SetValue(SelectedItemProperty, value);
    }

    public string PickerItemDisplayPropertyName
    {
        get => (string)GetValue(PickerItemDisplayPropertyNameProperty);
        set => SetValue(PickerItemDisplayPropertyNameProperty, value);
    }

    /// <summary>
    /// Write-only pass-throughs to the inner controls' AutomationId; nothing is stored on the cell.
    /// </summary>
    public string PromptLabelAutomationId { set => _promptLabel.AutomationId = value; }

    public string PickerAutomationId { set => _picker.AutomationId = value; }
}
