namespace SyreRa.Components.Effects;

/// <summary>
/// Attached SeparatorMargin for a ListView: the inset of the row separators. Setting it adds the
/// ListViewSeparatorEffect that draws them so.
/// </summary>
public static class ListViewSeparator
{
    public static readonly BindableProperty SeparatorMarginProperty = BindableProperty.CreateAttached("SeparatorMargin",
        typeof(Thickness), typeof(ListViewSeparator), default(Thickness), propertyChanged: OnSeparatorMarginChanged);

    public static Thickness GetSeparatorMargin(BindableObject view) => (Thickness)view.GetValue(SeparatorMarginProperty);

    public static void SetSeparatorMargin(BindableObject view, Thickness value) => view.SetValue(SeparatorMarginProperty, value);

    private static void OnSeparatorMarginChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not VisualElement element || element.Effects.OfType<ListViewSeparatorEffect>().Any()) return;

        element.Effects.Add(new ListViewSeparatorEffect());
    }
}
