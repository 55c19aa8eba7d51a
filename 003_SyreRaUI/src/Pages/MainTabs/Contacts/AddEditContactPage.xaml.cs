/*
 * Shows a contact add/edit page whose phone entry cells, up to 20, mirror the view model's phone
 * number list. Each time the page appears, every cell at a position that has a phone number is
 * shown and bound to that number, and the rest are hidden. When the page disappears, the cells are
 * unbound. Cells are found among MainLayout's direct children by the automation id
 * "phone{i}Entry".
 */
using SyreRa.Core.Entities.Extensions;
using SyreRa.UI.Entities.DisplayModels.Contacts;
using SyreRa.UI.Entities.Interfaces.MainTabs.Contacts;
using MvvmHelpers;
using SyreRa.Components.DataEntry;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.ApplicationModel;
using System.Linq;

#pragma warning disable IDE0060
#pragma warning disable MVVMTK0034

namespace SyreRa.UI.Pages.MainTabs.Contacts;

[XamlCompilation(XamlCompilationOptions.Compile)]
public sealed partial class AddEditContactPage : BaseAppPage<IAddEditContactPageViewModel>
{
    public AddEditContactPage()
	{
		InitializeComponent();

        ContactTypePicker.SelectedItem = Model.SelectedContactType;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        BindPhoneFields();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        UnbindPhoneFields();
    }

    private void BindPhoneFields()
    {
        ObservableRangeCollection<PhoneNumberDisplayModel> phoneNumbers = Model.PhoneNumbers;
        const int maxPhoneNumbers = 20;
        // Cell i shows phoneNumbers[i - 1]; with 3 numbers, cells 1–3 are bound and cells 4–20 are
        // hidden.
        for (int i = 1; i <= maxPhoneNumbers; i++)
        {
            TextFieldCell? phoneEntry = MainLayout.Children
                .FirstOrDefault(c => c is TextFieldCell tfc && tfc.TextEntryAutomationId == $"phone{i}Entry") as TextFieldCell;
            // A number with no matching cell in the layout is skipped without error.
            if (phoneEntry.IsNull()) continue;
            
            if (phoneNumbers.Count < i)
            {
                phoneEntry!.IsVisible = false;
                continue;
            }
            
            phoneEntry!.IsVisible = true;
            // Passes the item with the property names for the phone type text and the phone
            // number.
            phoneEntry.UpdateBinding(phoneNumbers[i - 1], nameof(PhoneNumberDisplayModel.PhoneTypeText), nameof(PhoneNumberDisplayModel.PhoneNumber));
            phoneEntry.ForceLayout();
        }
    }

    private void UnbindPhoneFields()
    {
        const int maxPhoneNumbers = 20;
        for (int i = 1; i <= maxPhoneNumbers; i++)
        {
            TextFieldCell? phoneEntry = MainLayout.Children
                .FirstOrDefault(c => c is TextFieldCell tfc && tfc.TextEntryAutomationId == $"phone{i}Entry") as TextFieldCell;
            if (phoneEntry.IsNull()) continue;

            // Clears the context and bindings so the cells stop holding the phone number models
            // after the page leaves.
            phoneEntry!.BindingContext = null;
            phoneEntry.RemoveBindings();
        }
    }
}
