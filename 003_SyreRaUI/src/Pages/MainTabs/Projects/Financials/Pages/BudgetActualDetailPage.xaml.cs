using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses.Authorization;
using SyreRa.Core.Initializers;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;
using SyreRa.UI.Entities.Interfaces.Navigation;
using Microsoft.Extensions.DependencyInjection;

namespace SyreRa.UI.Pages.MainTabs.Projects.Financials.Pages;
public partial class BudgetActualDetailPage : ContentPage
{
	public BudgetActualDetailPage()
	{
		InitializeComponent();
	}

	protected override void OnAppearing()
	{
		base.OnAppearing();

		// Listen only while visible; unsubscribing in OnDisappearing keeps a hidden page from
		// reacting and popping itself.
		MessagingCenter.Instance.Subscribe<IPermissionsHelper, UserPermissions>(this, "Permissions Have Changed", PermissionsChanged);
	}

	protected override void OnDisappearing()
	{
		MessagingCenter.Instance.Unsubscribe<IPermissionsHelper, UserPermissions>(this, "Permissions Have Changed");
	}

	private void PermissionsChanged(IPermissionsHelper sender, UserPermissions permissions)
	{
		// If the user has Financials access, they can remain on the current page.
		if (permissions.CanViewFinancials)
			return;

		var navigationHelper = CoreInitializer.Container.GetService<INavigationHelper>();
		// Ask the project overview to refresh so it reflects the reduced permissions.
		navigationHelper?.SendDataToModel<INavigatingViewModel, IProjectOverviewPageViewModel>("RefreshRequired");

		// If the user no longer has Financials access, navigate the user away from the current page.
		MainThread.BeginInvokeOnMainThread(() =>
		{
			// Navigation must run on the UI thread, and the permissions message may arrive on
			// another thread.
			navigationHelper?.PopAsync(Navigation, false);
		});
	}
}
