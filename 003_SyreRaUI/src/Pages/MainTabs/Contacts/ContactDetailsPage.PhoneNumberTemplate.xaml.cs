/*
 * Builds the item template for a contact's phone numbers: each item becomes a grid holding a row
 * that shows the phone type and number, plus a one-unit separator line. Text and command
 * parameters bind to the item, while tap and long-press commands bind to the page's Model. The
 * colour and the converter are looked up by key, in page resources first and then in application
 * resources.
 */
namespace SyreRa.UI.Pages.MainTabs.Contacts;

using SyreRa.UI.ContentViews.MainTabs.Contacts;
using SyreRa.UI.Entities.Interfaces.MainTabs.Contacts;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

public partial class ContactDetailsPage : BaseAppPage<IContactDetailsPageViewModel>
{
    public ContactDetailsPage()
    {
        InitializeComponent();
    }

    private DataTemplate CreatePhoneNumberTemplate()
    {
        // The factory runs once for each item it builds, so every item gets its own grid, row and
        // separator.
        return new DataTemplate(() =>
        {
            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(new GridLength(1))
                }
            };

            // The source is the enclosing CollectionView, not the item, so the converter receives
            // the whole ItemsSource along with the parameter "phoneLayout".
            grid.SetBinding(Element.AutomationIdProperty, new Binding(
                "ItemsSource",
                converter: (IValueConverter)FindResource("IndexToAutomationIdConverter"),
                converterParameter: "phoneLayout",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(CollectionView))));

            var row = new ContactInformationRow();
            row.SetBinding(ContactInformationRow.HeaderTextProperty, new Binding("PhoneTypeText"));
            row.SetBinding(ContactInformationRow.DetailTextProperty, new Binding("PhoneNumber"));
            // The source is the page, so this path resolves through the page's Model rather than
            // the item.
            row.SetBinding(ContactInformationRow.LongPressCommandProperty, new Binding("Model.ShowPhoneLongPressMenu", source: this));
            row.SetBinding(ContactInformationRow.LongPressCommandParameterProperty, new Binding("PhoneNumber"));
            row.SetBinding(ContactInformationRow.TapCommandProperty, new Binding("Model.CallPhoneNumber", source: this));
            row.SetBinding(ContactInformationRow.TapCommandParameterProperty, new Binding("PhoneNumber"));
            grid.Children.Add(row);

            var separator = new BoxView
            {
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.End
            };
            separator.SetValue(VisualElement.BackgroundColorProperty, FindResource("BorderGray"));
            grid.Children.Add(separator);

            return new ViewCell { View = grid };
        });
    }

    /// <summary>
    /// Returns null when neither dictionary has the key or there is no current application.
    /// </summary>
    private object FindResource(string key)
    {
        if (Resources != null && Resources.TryGetValue(key, out var value))
            return value;

        var appResources = Application.Current?.Resources;
        return appResources != null && appResources.TryGetValue(key, out var appValue) ? appValue : null;
    }
}
