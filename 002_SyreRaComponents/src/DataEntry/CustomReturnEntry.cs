/*
 * Keeps Entry.ReturnType in step with ReturnKeyType through a change callback, and lets callers
 * raise Completed without the keyboard. NeedToAdjustPadding and UnderlineColor are stored bindable
 * values with no change callback, so a change is seen only by code that reads them.
 */
using SyreRa.Components.Enums;

namespace SyreRa.Components.DataEntry;

/// <summary>
/// Entry whose keyboard return key is ReturnKeyType; the platform draws its underline in
/// UnderlineColor and, with NeedToAdjustPadding, trims its inner padding.
/// </summary>
public class CustomReturnEntry : Entry
{
    public static readonly BindableProperty ReturnKeyTypeProperty = BindableProperty.Create(nameof(ReturnKeyType),
        typeof(CustomReturnKeyType), typeof(CustomReturnEntry), CustomReturnKeyType.Done, propertyChanged: OnReturnKeyTypeChanged);

    public static readonly BindableProperty NeedToAdjustPaddingProperty = BindableProperty.Create(nameof(NeedToAdjustPadding),
        typeof(bool), typeof(CustomReturnEntry), false);

    public static readonly BindableProperty UnderlineColorProperty = BindableProperty.Create(nameof(UnderlineColor),
        typeof(Color), typeof(CustomReturnEntry), null);

    public CustomReturnEntry()
    {
        // The default Done raises no change callback, so the constructor applies it once; later
        // changes go through OnReturnKeyTypeChanged.
        ReturnType = ToReturnType(ReturnKeyType);
    }

    public CustomReturnKeyType ReturnKeyType
    {
        get => (CustomReturnKeyType)GetValue(ReturnKeyTypeProperty);
        set => SetValue(ReturnKeyTypeProperty, value);
    }

    public bool NeedToAdjustPadding
    {
        get => (bool)GetValue(NeedToAdjustPaddingProperty);
        set => SetValue(NeedToAdjustPaddingProperty, value);
    }

    public Color UnderlineColor
    {
        get => (Color)GetValue(UnderlineColorProperty);
        set => SetValue(UnderlineColorProperty, value);
    }

    /// <summary>
    /// Raises Completed, as the return key does.
    /// </summary>
    public void InvokeCompleted()
    {
        // SendCompleted is the Entry's own way of raising Completed, so handlers run just as they
        // would for the return key.
        SendCompleted();
    }

    /// <summary>
    /// Any value not listed, Done included, falls through to ReturnType.Done.
    /// </summary>
    public static ReturnType ToReturnType(CustomReturnKeyType type) => type switch
    {
        CustomReturnKeyType.Go => ReturnType.Go,
        CustomReturnKeyType.Next => ReturnType.Next,
        CustomReturnKeyType.Send => ReturnType.Send,
        CustomReturnKeyType.Search => ReturnType.Search,
        _ => ReturnType.Done,
    };

    /// <summary>
    /// newValue already holds the new ReturnKeyType, so the property is not read again.
    /// </summary>
    private static void OnReturnKeyTypeChanged(BindableObject bindable, object oldValue, object newValue)
    {
        ((CustomReturnEntry)bindable).ReturnType = ToReturnType((CustomReturnKeyType)newValue);
    }
}
