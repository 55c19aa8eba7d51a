/*
 * Fills the pickers and date fields from the view model's selected opportunity, then ties editing
 * to the current user's permissions. While the page is visible it listens for permission-change
 * messages. On each message it adds or removes a Done toolbar button bound to the model's update
 * command, and enables or disables the form to match. The listener is added when the page appears
 * and removed when it disappears.
 */
using SyreRa.Components.DataEntry;
using SyreRa.Components.MarkupExtensions;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses.Authorization;
using SyreRa.Core.Initializers;
using SyreRa.UI.Entities.Interfaces.MainTabs.Contacts;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Xaml;

namespace SyreRa.UI.Pages.MainTabs.Contacts;
[XamlCompilation(XamlCompilationOptions.Compile)]
public sealed partial class AddEditOpportunityPage : BaseAppPage<IAddEditOpportunityPageViewModel>
{
    private IPermissionsHelper _permissionsHelper;
    public AddEditOpportunityPage()
    {
        InitializeComponent();

        // Runs after InitializeComponent so the named controls exist; Model.SelectedOpportunity
        // must already be set, or these lines throw.
        LeadStagePicker.SelectedItem = Model.SelectedOpportunity.LeadStage;
        OwnerPicker.SelectedItem = Model.SelectedOpportunity.Owner;
        LeadRatingPicker.SelectedItem = Model.SelectedOpportunity.LeadRating;
        LeadSourcePicker.SelectedItem = Model.SelectedOpportunity.LeadSource;
        ProjectTypePicker.SelectedItem = Model.SelectedOpportunity.ProjectType;
        EstSaleDatePicker.DisplayValue = Model.SelectedOpportunity.EstimatedSaleDate;
        OpenedDatePicker.DisplayValue = Model.SelectedOpportunity.OpenedDate;
        ContractDatePicker.DisplayValue = Model.SelectedOpportunity.ContractDate;
        ClosedDatePicker.DisplayValue = Model.SelectedOpportunity.ClosedDate;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        _permissionsHelper = CoreInitializer.Container.GetService<IPermissionsHelper>();
        MessagingCenter.Subscribe<IPermissionsHelper, UserPermissions>(this, "Permissions Have Changed", PermissionsChanged);
        // Subscribing comes before this check, so later permission changes still arrive even when
        // the helper or its permissions are missing now; in that case the form keeps its XAML
        // state.
        if (_permissionsHelper?.Permissions.IsNull() ?? true) { return; }
        PermissionsChanged(null, _permissionsHelper.Permissions);
    }

    protected override void OnDisappearing()
    {
        MessagingCenter.Instance.Unsubscribe<IPermissionsHelper, UserPermissions>(this, "Permissions Have Changed");
        base.OnDisappearing();
    }

    private void PermissionsChanged(IPermissionsHelper sender, UserPermissions permissions)
    {
        // The AutomationId lookup keeps the Done button from being added twice when the same
        // permissions arrive again, and keeps removal from running when no button exists.
        if (permissions.CanEditContacts && ToolbarItems.All(t => t.AutomationId != "doneToolbarItem"))
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // Index 0 places Done ahead of any toolbar items declared in XAML.
                ToolbarItems.Insert(0, new ToolbarItem { AutomationId = "doneToolbarItem", Command = Model.UpdateOpportunity, Text = TranslateExtension.GetValue("Done", false, false), Priority = 1, Order = ToolbarItemOrder.Primary });
                InvalidateMeasure();
                AddEditOpportunityStackLayout.IsEnabled = true;
            });
        }
        else if (!permissions.CanEditContacts && ToolbarItems.Any(t => t.AutomationId == "doneToolbarItem"))
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                var toolbarItem = ToolbarItems.First(t => t.AutomationId == "doneToolbarItem");
                ToolbarItems.Remove(toolbarItem);
                AddEditOpportunityStackLayout.IsEnabled = false;
            });
        }
    }
}
