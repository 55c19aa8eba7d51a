/*
 * Provides a page title view with bindable title and subtitle text, and a flag that can shift the
 * view right on iOS. Title and SubTitle only store values. Changing AdjustLeftMargin calls
 * SetLeftMargin, which picks a left margin from the platform the app runs on.
 */
using Microsoft.Maui.Devices;

namespace SyreRa.Components.Toolbar;

public partial class SyreRaTitleView
{
    /// <summary>
    /// Declared two-way, but the label in SyreRaTitleView.xaml binds to Title one-way, so a value
    /// only ever flows into the view.
    /// </summary>
    public static readonly BindableProperty TitleProperty = BindableProperty.Create(
        propertyName: nameof(Title),
        returnType: typeof(string),
        declaringType: typeof(SyreRaTitleView),
        defaultValue: null,
        defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty SubTitleProperty = BindableProperty.Create(
        nameof(SubTitle),
        typeof(string),
        defaultValue: null,
        declaringType: typeof(SyreRaTitleView),
        defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty AdjustLeftMarginProperty = BindableProperty.Create(
        nameof(AdjustLeftMargin),
        typeof(bool),
        defaultValue: false,
        declaringType: typeof(SyreRaTitleView),
        propertyChanged: SetLeftMargin,
        defaultBindingMode: BindingMode.TwoWay);

    public SyreRaTitleView()
    {
        InitializeComponent();
    }

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string SubTitle
    {
        get => (string)GetValue(SubTitleProperty);
        set => SetValue(SubTitleProperty, value);
    }

    public bool AdjustLeftMargin
    {
        get => (bool)GetValue(AdjustLeftMarginProperty);
        set => SetValue(AdjustLeftMarginProperty, value);
    }
    /// <summary>
    /// Only a change to true writes the margin: the left inset is 44 on iOS and 0 elsewhere, so
    /// true gives Thickness(44, 0, 0, 0) on iOS. Switching back to false leaves the margin
    /// unchanged. The default is false and the callback fires only on a changed value, so nothing
    /// happens until the flag becomes true.
    /// </summary>
    private static void SetLeftMargin(BindableObject bindable,object oldValue, object newValue)
    {
        var titleView = (ContentView)bindable;
        
        var iosLeftAdjust = DeviceInfo.Platform == DevicePlatform.iOS ? 44 : 0;
        if (newValue is bool value && value == true)
        {
            titleView.Margin = new Thickness(iosLeftAdjust, 0, 0, 0);
        }
    } 
}
