/*
 * Closes the budget/actuals view when financial access is lost. While the page is visible, it
 * listens for "Permissions Have Changed" messages from IPermissionsHelper. When the new
 * permissions lack CanViewFinancials, it runs the view model's
 * PopOutWhenViewFinancialsPermissionDenied command on the main thread. OnDisappearing clears the
 * title and stops listening, so only a visible page reacts.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Financials;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace SyreRa.UI.Pages.MainTabs.Projects.Financials.Pages;

/// <summary>
/// Page that displays the budget/actuals data for a project.
/// </summary>
public partial class BudgetActualsPage : BaseAppPage<IBudgetActualsPageViewModel>
{
	/// <summary>
	/// Initializes a new instance of the <see cref="BudgetActualsPage"/> class.
	/// </summary>
	public BudgetActualsPage()
	{
		InitializeComponent();
	}

	/// <inheritdoc/>
	protected override void OnAppearing()
	{
		base.OnAppearing();
		// The subscription is keyed to this page instance and is removed in OnDisappearing, so
		// each appearance adds exactly one active subscription.
		MessagingCenter.Subscribe<SyreRa.Core.Entities.Interfaces.Repositories.IPermissionsHelper, Core.Entities.Responses.Authorization.UserPermissions>(this, "Permissions Have Changed", PermissionsChanged);
	}

	/// <inheritdoc/>
	protected override void OnDisappearing()
	{
		base.OnDisappearing();

		Model.PageTitle = string.Empty;

		MessagingCenter.Unsubscribe<SyreRa.Core.Entities.Interfaces.Repositories.IPermissionsHelper, Core.Entities.Responses.Authorization.UserPermissions>(this, "Permissions Have Changed");
	}

	private void PermissionsChanged(SyreRa.Core.Entities.Interfaces.Repositories.IPermissionsHelper sender, Core.Entities.Responses.Authorization.UserPermissions permissions)
	{
		// Permissions that still allow viewing financials need no action.
		if (permissions.CanViewFinancials) return;

		// The message may be published from any thread, so the command is run on the main thread.
		MainThread.BeginInvokeOnMainThread(() =>
		{
			// The command is skipped when it currently reports that it cannot execute.
			if (Model.PopOutWhenViewFinancialsPermissionDenied.CanExecute(null))
				Model.PopOutWhenViewFinancialsPermissionDenied.Execute(null);
		});
	}
}
