/*
 * Shows a street address and a city, state and postal code line inside an effects view, and turns
 * touches on it into bound tap and long-press commands. The constructor hooks the effects view's
 * long-press and touch-up commands to two lambdas that share the _isLongPress flag, so the
 * touch-up that ends a long press does not also run the tap command. Only the property-changed
 * callback for the two command properties sets the effects view's IsEnabled to true, once either
 * command is non-null.
 */
using SyreRa.Core.Entities.Extensions;

using System.Windows.Input;

namespace SyreRa.UI.ContentViews.MainTabs.Contacts;

public partial class AddressDisplay : VerticalStackLayout
{

    #region Fields

    public static readonly BindableProperty CityStateAndPostalCodeProperty = BindableProperty.Create(nameof(CityStateAndPostalCode), typeof(string), typeof(AddressDisplay), null, BindingMode.OneWay, null, null, null, null);
    public static readonly BindableProperty StreetAddressProperty = BindableProperty.Create(nameof(StreetAddress), typeof(string), typeof(AddressDisplay), null, BindingMode.OneWay, null, null, null, null);
    public static readonly BindableProperty LongPressCommandParameterProperty = BindableProperty.Create(nameof(LongPressCommandParameter), typeof(object), typeof(AddressDisplay), null, BindingMode.OneWay, null, null, null, null);
    /// <summary>
    /// Only this property and TapCommandProperty register OnPropertyChanged, so binding either
    /// command is what can enable the effects view.
    /// </summary>
    public static readonly BindableProperty LongPressCommandProperty = BindableProperty.Create(nameof(LongPressCommand), typeof(ICommand), typeof(AddressDisplay), null, BindingMode.OneWay, null, OnPropertyChanged, null, null);
    public static readonly BindableProperty TapCommandParameterProperty = BindableProperty.Create(nameof(TapCommandParameter), typeof(object), typeof(AddressDisplay), null, BindingMode.OneWay, null, null, null, null);
    public static readonly BindableProperty TapCommandProperty = BindableProperty.Create(nameof(TapCommand), typeof(ICommand), typeof(AddressDisplay), null, BindingMode.OneWay, null, OnPropertyChanged, null, null);

    /// <summary>
    /// Raised by the long-press handler and cleared by the next touch-up, which it swallows: long
    /// press, then release, runs only LongPressCommand.
    /// </summary>
    private bool _isLongPress;

    #endregion Fields

    #region Constructors

    public AddressDisplay()
    {
        InitializeComponent();

        // Long Press
        SfEffectsView.LongPressedCommand = new Command(() =>
        {
            // Set before the CanExecute check, so the following touch-up is skipped even when the
            // long-press command refuses to run.
            _isLongPress = true;
            if (LongPressCommand?.CanExecute(LongPressCommandParameter) ?? false)
                LongPressCommand.Execute(LongPressCommandParameter);
        });

        // Tap
        SfEffectsView.TouchUpCommand = new Command(() =>
        {
            // Skip if it was a long press
            if (_isLongPress)
            {
                // Cleared here so the next ordinary tap reaches TapCommand again.
                _isLongPress = false;
                return;
            }
            
            // A null TapCommand or a false CanExecute both end in no action, through the
            // null-coalescing false.
            if (TapCommand?.CanExecute(TapCommandParameter) ?? false)
                TapCommand.Execute(TapCommandParameter);
        });
    }

    #endregion Constructors

    #region Properties

    public string CityStateAndPostalCode
    {
        get => (string)GetValue(CityStateAndPostalCodeProperty);
        set => SetValue(CityStateAndPostalCodeProperty, value);
    }

    public string StreetAddress
    {
        get => (string)GetValue(StreetAddressProperty);
        set => SetValue(StreetAddressProperty, value);
    }

    /// <summary>
    /// Write-only and not bindable; the value goes straight onto the label's AutomationId.
    /// </summary>
    public string CityStateAndPostalCodeAutomationId
    {
        set => CityStateAndPostalCodeLabel.AutomationId = value;
    }

    public string StreetAddressAutomationId
    {
        set => StreetAddressLabel.AutomationId = value;
    }

    public ICommand LongPressCommand
    {
        get => (ICommand)GetValue(LongPressCommandProperty);
        set => SetValue(LongPressCommandProperty, value);
    }

    public object? LongPressCommandParameter
    {
        get => GetValue(LongPressCommandParameterProperty);
        set => SetValue(LongPressCommandParameterProperty, value);
    }

    public ICommand? TapCommand
    {
        get => (ICommand?)GetValue(TapCommandProperty);
        set => SetValue(TapCommandProperty, value);
    }

    public object? TapCommandParameter
    {
        get => GetValue(TapCommandParameterProperty);
        set => SetValue(TapCommandParameterProperty, value);
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Enables the touch effects once a tap or long press command is set.
    /// </summary>
    /// <param name="bindable"></param>
    /// <param name="oldvalue"></param>
    /// <param name="newvalue"></param>
    static void OnPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        // Guards the cast, since the static callback receives the owner as a plain BindableObject.
        if (bindable is not AddressDisplay addressDisplay)
            return;

        // It doesn't make sense to have an enabled address display without commands!
        if (addressDisplay.TapCommand.IsNull() && addressDisplay.LongPressCommand.IsNull())
            return;
        
        // Nothing shown sets this back to false, so clearing both commands later leaves the view
        // enabled.
        addressDisplay.SfEffectsView.IsEnabled = true;
    }

    #endregion Methods
}
