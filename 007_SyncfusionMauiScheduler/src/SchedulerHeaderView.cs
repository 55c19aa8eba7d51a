using Microsoft.Maui.Controls;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Scheduler;

/// <summary>
/// Represents the appearance of scheduler header view.
/// </summary>
/// <remarks>
/// The <see cref="SchedulerHeaderView"/> class represents the appearance of the current date string, day names, and navigation arrow buttons in the Scheduler's header function. The <see cref="SchedulerHeaderView.TextStyle"/> property allows you to customize the appearance of the date and day text, <see cref="SchedulerHeaderView.HeaderTemplate"/> property lets you customize the entire header function.
/// </remarks>
public class SchedulerHeaderView : SchedulerHeaderSettingsBase
{
    #region Bindable Properties
    /// <summary>
    /// /// The BindableProperty for the <see cref="TextStyle"/> property.
    /// </summary>
    public static readonly BindableProperty TextStyleProperty =
        BindableProperty.Create(nameof(TextStyle), typeof(SchedulerTextStyle), typeof(SchedulerHeaderView), default(SchedulerTextStyle), BindingMode.TwoWay,
            propertyChanged: OnTextStyleChanged, defaultValueCreator: (bindable) => { return new SchedulerTextStyle() { FontSize = 16, TextColor = Color.FromArgb("#1C1B1F") }; });

    /// <summary>
    /// The BindableProperty for the <see cref="TextFormat"/> property.
    /// </summary>
    public static readonly BindableProperty TextFormatProperty =
        BindableProperty.Create(nameof(TextFormat), typeof(string), typeof(SchedulerHeaderView), string.Empty,  BindingMode.TwoWay,
        propertyChanged: OnTextFormatChanged);


    /// <summary>
    /// /// The BindableProperty for the <see cref="HeaderTemplate"/> property.
    /// </summary>
    public static readonly BindableProperty HeaderTemplateProperty =
        BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(SchedulerHeaderView), null, BindingMode.TwoWay);

    /// <summary>
    /// The BindableProperty for the <see cref="Background"/> property.
    /// </summary>
    public static readonly BindableProperty BackgroundProperty =
        BindableProperty.Create(nameof(Background), typeof(Brush), typeof(SchedulerHeaderView), defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnBackgroundChanged,
            defaultValueCreator: (bindable) => new SolidColorBrush(Color.FromArgb("#F7F2FB")));

    /// <summary>
    /// The BindableProperty for the <see cref="EnableLiquidGlassEffect"/> property.
    /// </summary>
    public static readonly BindableProperty EnableLiquidGlassEffectProperty =
        BindableProperty.Create(nameof(EnableLiquidGlassEffect), typeof(bool), typeof(SchedulerHeaderView), false, BindingMode.TwoWay,
            propertyChanged: OnEnableLiquidGlassEffectChanged);


    /// <summary>
    /// The Color default comes from a creator; the constructor then binds it to a theme key, which
    /// replaces the default once that resource is found.
    /// </summary>
    internal static readonly BindableProperty PressedAllowedViewMoreIconButtonBackgroundProperty = BindableProperty.Create(nameof(PressedAllowedViewMoreIconButtonBackground), typeof(Color),
        typeof(SchedulerHeaderView), defaultBindingMode: BindingMode.TwoWay, defaultValueCreator: (bindable) =>
        {
            return Color.FromArgb("#1449454f");
        });

    /// <summary>
    /// A null default leaves the colour unset until the theme resource supplies one; readers of
    /// this property must allow for null.
    /// </summary>
    internal static readonly BindableProperty DisabledNavigationArrowColorProperty = BindableProperty.Create(nameof(DisabledNavigationArrowColor), typeof(Color),
        typeof(SchedulerHeaderView), defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnDisabledNavigationArrowColorChanged, defaultValueCreator: (bindable) =>
        {
            return null;
        });

    /// <summary>
    /// Although the name says brush, the property is typed as Color, so the theme resource must
    /// supply a Color.
    /// </summary>
    internal static readonly BindableProperty AllowedViewDropDownShadowBrushProperty = BindableProperty.Create(nameof(AllowedViewDropDownShadowBrush), typeof(Color),
        typeof(SchedulerHeaderView), defaultBindingMode: BindingMode.TwoWay, defaultValueCreator: (bindable) =>
        {
            return null;
        });

    /// <summary>
    /// The null default means no hover brush is applied until the theme provides one.
    /// </summary>
    internal static readonly BindableProperty HoverHeaderAllowedViewButtonBackgroundProperty = BindableProperty.Create(nameof(HoverHeaderAllowedViewButtonBackground),
        typeof(Brush),
        typeof(SchedulerHeaderView), defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnHoverHeaderAllowedViewButtonBackgroundChanged,
        defaultValueCreator: (bindable) =>
        {
            return null;
        });

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes  a new instance of the <see cref="SchedulerHeaderView"/>.
    /// </summary>
    public SchedulerHeaderView()
    {
        // The theme resources are loaded first, so the dynamic resource keys below can resolve
        // against them.
        this.InitializeThemeResources("SfSchedulerTheme");
        // Dynamic resources follow theme switches at run time, so these internal colours update
        // without explicit handlers.
        this.SetDynamicResource(PressedAllowedViewMoreIconButtonBackgroundProperty, "SfSchedulerPressedAllowedViewMoreIconButtonBackground");
        this.SetDynamicResource(DisabledNavigationArrowColorProperty, "SfSchedulerDisabledNavigationArrowColor");
        this.SetDynamicResource(AllowedViewDropDownShadowBrushProperty, "SfSchedulerNormalAllowedViewDropDownShadowBrush");
        this.SetDynamicResource(HoverHeaderAllowedViewButtonBackgroundProperty, "SfSchedulerHoverHeaderAllowedViewButtonBackground");

        // TextStyle comes from its default creator at this point, and the change handler does not
        // run for a created default, so the parent is set here by hand.
        TextStyle.Parent = this;
        // Overrides the base default of -1 so the header starts 56 units tall, and this also
        // raises a Height change notification.
        Height = 56;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the appearance of the header text using the <see cref="SchedulerTextStyle"/> properties.
    /// </summary>
    public SchedulerTextStyle TextStyle
    {
        get { return (SchedulerTextStyle)GetValue(TextStyleProperty); }
        set { SetValue(TextStyleProperty, value); }
    }

    /// <summary>
    /// Gets or sets the text  that is used to format the text that is displayed when header view is navigated using standard date and time format string.
    /// </summary>
    public string TextFormat
    {
        get { return (string)GetValue(TextFormatProperty); }
        set { SetValue(TextFormatProperty, value); }
    }

    /// <summary>
    /// Gets or sets the template that is used to define the customized appearance for header view in the Scheduler.
    /// </summary>
    public DataTemplate HeaderTemplate
    {
        get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
        set { SetValue(HeaderTemplateProperty, value); }
    }

    /// <summary>
    /// Gets or sets the Background of the <see cref="SchedulerHeaderView"/>.
    /// </summary>
    public Brush Background
    {
        get { return (Brush)GetValue(BackgroundProperty); }
        set { SetValue(BackgroundProperty, value); }
    }

    /// <summary>
    /// Gets or sets the value that indicates whether the Liquid glass effect is visible in the header.
    /// </summary>
    public bool EnableLiquidGlassEffect
    {
        get => (bool)GetValue(EnableLiquidGlassEffectProperty);
        set => SetValue(EnableLiquidGlassEffectProperty, value);
    }

    internal Color PressedAllowedViewMoreIconButtonBackground
    {
        get { return (Color)GetValue(PressedAllowedViewMoreIconButtonBackgroundProperty); }
        set
        {
            SetValue(PressedAllowedViewMoreIconButtonBackgroundProperty, value);
        }
    }

    internal Color DisabledNavigationArrowColor
    {
        get { return (Color)GetValue(DisabledNavigationArrowColorProperty); }
        set { SetValue(DisabledNavigationArrowColorProperty, value); }
    }

    internal Brush HoverHeaderAllowedViewButtonBackground
    {
        get { return (Brush)GetValue(HoverHeaderAllowedViewButtonBackgroundProperty); }
        set { SetValue(HoverHeaderAllowedViewButtonBackgroundProperty, value); }
    }

    internal Color AllowedViewDropDownShadowBrush
    {
        get { return (Color)GetValue(AllowedViewDropDownShadowBrushProperty); }
        set { SetValue(AllowedViewDropDownShadowBrushProperty, value); }
    }


    #endregion

    #region Events 

    private static void OnTextStyleChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // Detaches the outgoing style so an orphaned instance no longer inherits from this header.
        if (oldValue != null)
        {
            ((Element)oldValue).Parent = null;
        }

        // A null new style is allowed; the header then simply has no text style parented.
        if (newValue != null)
        {
            ((Element)newValue).Parent = bindable as SchedulerHeaderView;
        }

        (bindable as SchedulerHeaderView)?.RaisePropertyChanged(nameof(TextStyle), oldValue);
    }

    private static void OnTextFormatChanged(BindableObject bindable, object oldValue, object newValue)
    {
        (bindable as SchedulerHeaderView)?.RaisePropertyChanged(nameof(TextFormat));
    }

    private static void OnDisabledNavigationArrowColorChanged(BindableObject bindable, object oldValue, object newValue)
    {
        (bindable as SchedulerHeaderView)?.RaisePropertyChanged(nameof(DisabledNavigationArrowColor));
    }

    private static void OnHoverHeaderAllowedViewButtonBackgroundChanged(BindableObject bindable, object oldValue, object newValue)
    {
        (bindable as SchedulerHeaderView)?.RaisePropertyChanged(nameof(HoverHeaderAllowedViewButtonBackground));
    }

    private static void OnBackgroundChanged(BindableObject bindable, object oldValue, object newValue)
    {
        (bindable as SchedulerHeaderView)?.RaisePropertyChanged(nameof(Background));
    }
    
    private static void OnEnableLiquidGlassEffectChanged(BindableObject bindable, object oldValue, object newValue)
    {
        (bindable as SchedulerHeaderView)?.RaisePropertyChanged(nameof(EnableLiquidGlassEffect));
    }

    #endregion
}
