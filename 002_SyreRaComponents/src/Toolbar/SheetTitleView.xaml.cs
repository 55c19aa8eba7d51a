/*
 * Exposes a close command, a title and a subtitle as bindable properties on a sheet title view.
 * All three default to null and bind two-way by default. The view's look comes from an
 * application-level control template that the constructor looks up by key.
 */
using System.Windows.Input;

namespace SyreRa.Components.Toolbar;

public partial class SheetTitleView
{
    public static readonly BindableProperty CloseSheetCommandProperty = BindableProperty.Create(
        propertyName: nameof(CloseSheetCommand),
        returnType: typeof(ICommand),
        declaringType: typeof(SheetTitleView),
        defaultValue: null,
        defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty TitleTextProperty = BindableProperty.Create(
        propertyName: nameof(TitleText),
        returnType: typeof(string),
        declaringType: typeof(SheetTitleView),
        defaultValue: null,
        defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty SubTitleTextProperty = BindableProperty.Create(
        propertyName: nameof(SubTitleText),
        returnType: typeof(string),
        declaringType: typeof(SheetTitleView),
        defaultValue: null,
        defaultBindingMode: BindingMode.TwoWay);

    public SheetTitleView()
    {
        InitializeComponent();

        // This runs after InitializeComponent, so this template replaces any ControlTemplate the
        // XAML set. The key lookup throws if the application resources lack this entry, and the
        // cast throws if the entry is not a ControlTemplate.
        ControlTemplate = (ControlTemplate)Application.Current.Resources["ModalSheetTitleViewTemplate"];
    }

    public ICommand CloseSheetCommand
    {
        get => (ICommand)GetValue(CloseSheetCommandProperty);
        set => SetValue(CloseSheetCommandProperty, value);
    }

    public string TitleText
    {
        get => (string)GetValue(TitleTextProperty);
        set => SetValue(TitleTextProperty, value);
    }

    public string SubTitleText
    {
        get => (string)GetValue(SubTitleTextProperty);
        set => SetValue(SubTitleTextProperty, value);
    }
}
