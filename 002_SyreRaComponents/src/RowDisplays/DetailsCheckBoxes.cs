/*
 * Rebuilds the whole check box column each time either property changes. OnChanged first looks up
 * the style by its key, then makes one row per item: a check box with that style and a label
 * showing the item's ToString(). The new stack replaces Content, so check states set by the user
 * are not carried over to the rebuilt column.
 */
using System.Collections;

namespace SyreRa.Components.RowDisplays;

/// <summary>
/// A column of check boxes, one per item of DetailsCheckBoxInfo, each with the item's text
/// beside it; DetailsCheckBoxStyle is the resource key of the check boxes' style.
/// </summary>
public class DetailsCheckBoxes : ContentView
{
    public static readonly BindableProperty DetailsCheckBoxInfoProperty = BindableProperty.Create(nameof(DetailsCheckBoxInfo), typeof(IEnumerable), typeof(DetailsCheckBoxes), null, propertyChanged: OnChanged);
    public static readonly BindableProperty DetailsCheckBoxStyleProperty = BindableProperty.Create(nameof(DetailsCheckBoxStyle), typeof(string), typeof(DetailsCheckBoxes), null, propertyChanged: OnChanged);

    public IEnumerable DetailsCheckBoxInfo { get => (IEnumerable)GetValue(DetailsCheckBoxInfoProperty); set => SetValue(DetailsCheckBoxInfoProperty, value); }
    public string DetailsCheckBoxStyle { get => (string)GetValue(DetailsCheckBoxStyleProperty); set => SetValue(DetailsCheckBoxStyleProperty, value); }

    private static void OnChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var view = (DetailsCheckBoxes)bindable;
        // The style is null when no key is set, the key is not in the application resources, or
        // the resource found is not a Style.
        var style = view.DetailsCheckBoxStyle is not null && Application.Current?.Resources.TryGetValue(view.DetailsCheckBoxStyle, out var found) == true
            ? found as Style
            : null;

        var stack = new VerticalStackLayout();
        // A null source gives an empty column. A null item still gets a row, with a label that has
        // no text.
        foreach (var item in view.DetailsCheckBoxInfo ?? Array.Empty<object>())
        {
            var row = new HorizontalStackLayout { Spacing = 8 };
            row.Add(new Microsoft.Maui.Controls.CheckBox { Style = style, VerticalOptions = LayoutOptions.Center });
            row.Add(new Label { Text = item?.ToString(), VerticalOptions = LayoutOptions.Center });
            stack.Add(row);
        }

        view.Content = stack;
    }
}
