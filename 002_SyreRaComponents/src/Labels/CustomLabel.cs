/*
 * Adds four stored bindable values to Label: an underline flag and three font sizes, each size
 * defaulting to -1. None of them has a change callback, so a change is seen only by code that
 * reads the value.
 */
namespace SyreRa.Components.Labels;

/// <summary>
/// Label that the platform can underline (IsTextUnderlined) and size by device size class
/// (SmallFontSize, MediumFontSize, LargeFontSize; -1 in any of them keeps FontSize).
/// </summary>
public class CustomLabel : Label
{
    public static readonly BindableProperty IsTextUnderlinedProperty = BindableProperty.Create(nameof(IsTextUnderlined),
        typeof(bool), typeof(CustomLabel), false);

    /// <summary>
    /// -1 is below any usable size, so it can mark an unset value. The type is float, not the
    /// double used by Label.FontSize.
    /// </summary>
    public static readonly BindableProperty SmallFontSizeProperty = BindableProperty.Create(nameof(SmallFontSize),
        typeof(float), typeof(CustomLabel), -1f);

    public static readonly BindableProperty MediumFontSizeProperty = BindableProperty.Create(nameof(MediumFontSize),
        typeof(float), typeof(CustomLabel), -1f);

    public static readonly BindableProperty LargeFontSizeProperty = BindableProperty.Create(nameof(LargeFontSize),
        typeof(float), typeof(CustomLabel), -1f);

    public bool IsTextUnderlined
    {
        get => (bool)GetValue(IsTextUnderlinedProperty);
        set => SetValue(IsTextUnderlinedProperty, value);
    }

    public float SmallFontSize
    {
        get => (float)GetValue(SmallFontSizeProperty);
        set => SetValue(SmallFontSizeProperty, value);
    }

    public float MediumFontSize
    {
        get => (float)GetValue(MediumFontSizeProperty);
        set => SetValue(MediumFontSizeProperty, value);
    }

    public float LargeFontSize
    {
        get => (float)GetValue(LargeFontSizeProperty);
        set => SetValue(LargeFontSizeProperty, value);
    }
}
