namespace SyreRa.Components.Effects;

/// <summary>
/// Attached OverlayVisual of an auto-scrolling list: the view covering the list until it has
/// scrolled to its newest rows, which the platform effect then fades out.
/// </summary>
public static class ListViewAutoScrollEffect
{
    public static readonly BindableProperty OverlayVisualProperty = BindableProperty.CreateAttached("OverlayVisual",
        typeof(VisualElement), typeof(ListViewAutoScrollEffect), null);

    public static VisualElement GetOverlayVisual(BindableObject view) => (VisualElement)view.GetValue(OverlayVisualProperty);

    public static void SetOverlayVisual(BindableObject view, VisualElement value) => view.SetValue(OverlayVisualProperty, value);
}
