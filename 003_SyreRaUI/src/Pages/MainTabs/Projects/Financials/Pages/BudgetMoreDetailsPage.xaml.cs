/*
 * Closes this budget details page when the user loses permission to view financials. The page
 * listens for permission-change messages only while it is visible, and when that permission is
 * gone it runs the view model's command that leaves the page.
 */
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses.Authorization;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Financials;

namespace SyreRa.UI.Pages.MainTabs.Projects.Financials.Pages;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class BudgetMoreDetailsPage : BaseAppPage<IBudgetMoreDetailsPageViewModel>
{
	#region Set-up Methods
	public BudgetMoreDetailsPage()
	{
		InitializeComponent();
	}

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // The message name and type arguments must match the ones in the Unsubscribe call below,
        // or the subscription stays in place after the page hides.
        MessagingCenter.Subscribe<IPermissionsHelper, UserPermissions>(this, "Permissions Have Changed", PermissionsChanged);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        MessagingCenter.Unsubscribe<IPermissionsHelper, UserPermissions>(this, "Permissions Have Changed");
    }
	#endregion

	#region Event handlers
    private void PermissionsChanged(IPermissionsHelper sender, UserPermissions permissions)
    {
        // Nothing to do while the permission is still granted.
        if (permissions.CanViewFinancials) return;

        // The message may arrive off the UI thread, so the command runs on the main thread.
        MainThread.BeginInvokeOnMainThread(() =>
        {
            if (Model.PopOutWhenViewFinancialsPermissionDenied.CanExecute(null))
                Model.PopOutWhenViewFinancialsPermissionDenied.Execute(null);
        });
    }
    #endregion
}
