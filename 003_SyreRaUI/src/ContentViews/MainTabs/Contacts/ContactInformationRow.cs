namespace SyreRa.UI.ContentViews.MainTabs.Contacts;

/// <summary>
/// One row of contact information: a header ("Mobile", "Email") over its detail (the number or
/// address), on the address display's two lines, with its tap and long-press commands.
/// </summary>
public class ContactInformationRow : AddressDisplay
{
    public static readonly BindableProperty HeaderTextProperty = BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(ContactInformationRow), null,
        propertyChanged: (bindable, _, newValue) => ((ContactInformationRow)bindable).StreetAddress = (string)newValue);
    public static readonly BindableProperty DetailTextProperty = BindableProperty.Create(nameof(DetailText), typeof(string), typeof(ContactInformationRow), null,
        propertyChanged: (bindable, _, newValue) => ((ContactInformationRow)bindable).CityStateAndPostalCode = (string)newValue);

    public string HeaderText
    {
        get => (string)GetValue(HeaderTextProperty);
        set => SetValue(HeaderTextProperty, value);
    }

    public string DetailText
    {
        get => (string)GetValue(DetailTextProperty);
        set => SetValue(DetailTextProperty, value);
    }

    public string HeaderTextAutomationId
    {
        set => StreetAddressAutomationId = value;
    }

    public string DetailTextAutomationId
    {
        set => CityStateAndPostalCodeAutomationId = value;
    }
}
