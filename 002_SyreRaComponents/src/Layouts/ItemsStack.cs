/*
 * Gives a vertical stack its own ItemsSource and ItemTemplate properties and passes every change
 * of either to the BindableLayout attached properties of the same stack, which builds one child
 * view per item from the template. The change callbacks do not run for the null defaults, so
 * nothing reaches BindableLayout until a value is actually set.
 */
using System.Collections;

namespace SyreRa.Components.Layouts;

/// <summary>
/// Vertical stack with one ItemTemplate view per item of ItemsSource.
/// </summary>
public class ItemsStack : VerticalStackLayout
{
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource),
        typeof(IEnumerable), typeof(ItemsStack), null,
        propertyChanged: (bindable, _, newValue) => BindableLayout.SetItemsSource(bindable, (IEnumerable)newValue));

    public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate),
        typeof(DataTemplate), typeof(ItemsStack), null,
        propertyChanged: (bindable, _, newValue) => BindableLayout.SetItemTemplate(bindable, (DataTemplate)newValue));

    public IEnumerable ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public DataTemplate ItemTemplate
    {
        get => (DataTemplate)GetValue(ItemTemplateProperty);
        set => SetValue(ItemTemplateProperty, value);
    }
}
