namespace SyreRa.Components.Effects;

/// <summary>
/// Attached FontWeight name ("Light", "Medium", "Bold", ...); setting it adds the FontWeightEffect
/// that the platform maps to a font family.
/// </summary>
public static class FontWeight
{
    public static readonly BindableProperty FontWeightProperty = BindableProperty.CreateAttached("FontWeight",
        typeof(string), typeof(FontWeight), null, propertyChanged: OnFontWeightChanged);

    public static string GetFontWeight(BindableObject view) => (string)view.GetValue(FontWeightProperty);

    public static void SetFontWeight(BindableObject view, string value) => view.SetValue(FontWeightProperty, value);

    private static void OnFontWeightChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not VisualElement element || element.Effects.OfType<FontWeightEffect>().Any()) return;

        element.Effects.Add(new FontWeightEffect());
    }
}
