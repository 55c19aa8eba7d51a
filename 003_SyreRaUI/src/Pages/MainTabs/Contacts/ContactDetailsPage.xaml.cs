/*
 * Shows a contact's details and keeps the phone list and an edit toolbar button in step with the
 * model and the user's permissions. On appearing, it hooks the phone collection's changes,
 * subscribes to the permissions-changed message, then applies the current permissions at once. On
 * disappearing, it undoes both hooks, so repeated visits don't stack duplicate handlers.
 */
using SyreRa.Components.MarkupExtensions;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses.Authorization;
using SyreRa.Core.Initializers;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.MainTabs.Contacts;
using CommunityToolkit.Maui.Views;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Platform;
using System.Collections.Specialized;
using TranslateExtension = SyreRa.Components.MarkupExtensions.TranslateExtension;

namespace SyreRa.UI.Pages.MainTabs.Contacts;

public partial class ContactDetailsPage : BaseAppPage<IContactDetailsPageViewModel>
{
    private IPermissionsHelper _permissionsHelper;

    public ContactDetailsPage()
    {
        InitializeComponent();
    }

    public ContactDetailsPage(ParentPageKey key)
    {
        SetPageKey(key);
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // The helper is resolved on every appearing and may come back null, which the check below
        // allows for.
        _permissionsHelper = CoreInitializer.Container.GetService<IPermissionsHelper>();
        Model.CurrentContact.PhoneNumbers.CollectionChanged += OnCollectionChanged;
        MessagingCenter.Subscribe<IPermissionsHelper, UserPermissions>(this, "Permissions Have Changed",
        PermissionsChanged);
        // With no helper or no permissions yet, the toolbar stays as it is until a message
        // arrives.
        if (_permissionsHelper?.Permissions is null) { return; }
        PermissionsChanged(null, _permissionsHelper.Permissions);
    }

    protected override void OnDisappearing()
    {
        MessagingCenter.Instance.Unsubscribe<IPermissionsHelper, UserPermissions>(this, "Permissions Have Changed");
        Model.CurrentContact.PhoneNumbers.CollectionChanged -= OnCollectionChanged;
        base.OnDisappearing();
    }

    private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // Clearing and then reassigning the source makes the list rebind to the same collection.
        PhoneNumbersListView.ItemsSource = null;
        PhoneNumbersListView.ItemsSource = Model.CurrentContact.PhoneNumbers;
        // The list shows only when at least one number exists. With an empty collection, the list
        // is hidden and both placeholder layouts show.
        PhoneNumbersListView.IsVisible = Model.CurrentContact?.PhoneNumbers?.Any() == true;
        PhoneLayout1.IsVisible = Model.CurrentContact?.PhoneNumbers?.Any() != true;
        PhoneLayout2.IsVisible = Model.CurrentContact?.PhoneNumbers?.Any() != true;
    }

    private void PermissionsChanged(IPermissionsHelper sender, UserPermissions permissions)
    {
        // Checking the AutomationId stops a repeated message from adding a second edit button.
        if (permissions.CanEditContacts && ToolbarItems.All(t => t.AutomationId != "editToolbarItem"))
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // Inserting at index 0 places the edit button first among the toolbar items.
                ToolbarItems.Insert(0, new ToolbarItem
                {
                    AutomationId = "editToolbarItem",
                    Command = Model.NavigateToEdit,
                    Text = TranslateExtension.GetValue("Edit", false, false),
                    Priority = 1,
                    Order = ToolbarItemOrder.Primary
                });
                InvalidateMeasure();
            });
        }
        else if (!permissions.CanEditContacts && ToolbarItems.Any(t => t.AutomationId == "editToolbarItem"))
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                ToolbarItem editToolbarItem = ToolbarItems.First(t => t.AutomationId == "editToolbarItem");
                ToolbarItems.Remove(editToolbarItem);
            });
        }
    }
}
