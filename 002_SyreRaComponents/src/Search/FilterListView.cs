/*
 * Puts a ListView and an empty-text label in the same grid cell and shows exactly one of them.
 * UpdateEmpty decides which. It runs on construction, when ItemsSource is replaced, and when a
 * collection that implements INotifyCollectionChanged raises CollectionChanged. A collection
 * without that interface that is changed in place is not rechecked.
 */
using System.Collections;
using System.Collections.Specialized;

namespace SyreRa.Components.Search;

/// <summary>
/// A list of ItemsSource through ItemTemplate, with EmptyText shown in its place while there are
/// no items.
/// </summary>
public class FilterListView : Grid
{
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource),
        typeof(IEnumerable), typeof(FilterListView), null, propertyChanged: OnItemsSourceChanged);

    public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate),
        typeof(DataTemplate), typeof(FilterListView), null,
        propertyChanged: (bindable, _, newValue) => ((FilterListView)bindable)._list.ItemTemplate = (DataTemplate)newValue);

    public static readonly BindableProperty EmptyTextProperty = BindableProperty.Create(nameof(EmptyText),
        typeof(string), typeof(FilterListView), null,
        propertyChanged: (bindable, _, newValue) => ((FilterListView)bindable)._emptyLabel.Text = (string)newValue);

    private readonly ListView _list = new() { HasUnevenRows = true };
    private readonly Label _emptyLabel = new() { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };

    public FilterListView()
    {
        Children.Add(_list);
        // Both children share row 0, column 0. The label, added later, draws on top.
        Children.Add(_emptyLabel);
        // ItemsSource is still null at this point, so the label is shown and the list is hidden.
        UpdateEmpty();
    }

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

    public string EmptyText
    {
        get => (string)GetValue(EmptyTextProperty);
        set => SetValue(EmptyTextProperty, value);
    }

    private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var view = (FilterListView)bindable;
        // The handler is removed from the old collection, so later changes to that collection no
        // longer toggle this view.
        if (oldValue is INotifyCollectionChanged oldCollection) oldCollection.CollectionChanged -= view.OnCollectionChanged;
        if (newValue is INotifyCollectionChanged newCollection) newCollection.CollectionChanged += view.OnCollectionChanged;

        view._list.ItemsSource = (IEnumerable)newValue;
        view.UpdateEmpty();
    }

    private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => UpdateEmpty();

    private void UpdateEmpty()
    {
        // A fresh enumerator checks whether there is a first item. Example: an empty
        // ObservableCollection gives MoveNext() false, so isEmpty is true and only the label
        // shows.
        var isEmpty = ItemsSource is null || !ItemsSource.GetEnumerator().MoveNext();
        _emptyLabel.IsVisible = isEmpty;
        _list.IsVisible = !isEmpty;
    }
}
