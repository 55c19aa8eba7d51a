/*
 * Shows budget details through an IBudgetDetailsPageViewModel and reacts to permission changes
 * only while the page is visible. Appearing subscribes to the "Permissions Have Changed" message,
 * and disappearing unsubscribes and clears the model's page title. When an update denies financial
 * viewing, the model's pop-out command runs on the main thread.
 */
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses.Authorization;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Financials;

namespace SyreRa.UI.Pages.MainTabs.Projects.Financials.Pages;

////////////////////////////////////////////////////////////////////////////////////////////////////
 /// <summary>  A budget details page. </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class BudgetDetailsPage : BaseAppPage<IBudgetDetailsPageViewModel>
{
    ///////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>  Default constructor. </summary>
    public BudgetDetailsPage() { InitializeComponent(); }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // The subscriber, the message types and the message string must match the Unsubscribe call
        // in OnDisappearing, or the handler stays registered after the page is hidden.
        MessagingCenter.Instance.Subscribe<IPermissionsHelper, UserPermissions>(this, "Permissions Have Changed", PermissionsChanged);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        Model.PageTitle = string.Empty;
        MessagingCenter.Instance.Unsubscribe<IPermissionsHelper, UserPermissions>(this, "Permissions Have Changed");
    }

    private void PermissionsChanged(IPermissionsHelper sender, UserPermissions permissions)
    {
        // Updates that keep CanViewFinancials true are ignored.
        if (permissions.CanViewFinancials) return;

        // The command is run on the main thread because the thread that sends the message is not
        // known here.
        MainThread.BeginInvokeOnMainThread(() =>
        {
            // The command runs only if it reports that it can execute.
            if (Model.PopOutWhenViewFinancialsPermissionDenied.CanExecute(null))
                Model.PopOutWhenViewFinancialsPermissionDenied.Execute(null);
        });
    }
}
