/*
 * Code-behind for the page that adds or edits a purchase order, bound to an
 * IAddEditPurchaseOrderPageViewModel. Each appearance subscribes to MessagingCenter messages, and
 * PageCleanUp removes them. When the app goes to sleep, or the main tab moves away from
 * ProjectsPage, the handlers set the model's BlockExecutingAppearingCommand flag.
 */
using SyreRa.Core.Entities.Extensions;
using SyreRa.UI.Entities.EventArgs;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.PageModels;
using Microsoft.Maui.Controls.Xaml;

namespace SyreRa.UI.Pages.MainTabs.Projects.PurchaseOrders;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AddEditPurchaseOrdersPage : BaseAppPage<IAddEditPurchaseOrderPageViewModel>
{
	public AddEditPurchaseOrdersPage()
	{
		InitializeComponent();
	}

	protected override void OnDisappearing()
	{
		Model.PageTitle = string.Empty;
		base.OnDisappearing();
	}

	protected override void OnAppearing()
	{
		base.OnAppearing();
		SubscribeToPageEvents();
	}

	/// <summary>
	/// Subscribes to order page events.
	/// </summary>
	private void SubscribeToPageEvents()
	{
		MessagingCenter.Instance.Subscribe<MainTabPage, AppStateChangeEventArgs>(this, "AppStateChanged",
			(_, e) =>
			{
				// Only the OnSleep state sets the flag; other states leave it as it is.
				if (e.AppState == Entities.Enums.AppState.OnSleep)
					Model.BlockExecutingAppearingCommand = true;
			});
		MessagingCenter.Instance.Subscribe<MainTabPageViewModel, string>(this, "MainTabPositionChanged",
			(_, tabName) =>
			{
				// A blank tab name or a move back to ProjectsPage leaves the flag unchanged.
				if (tabName.IsBlank() || tabName == "ProjectsPage")
					return;
				Model.BlockExecutingAppearingCommand = true;
			});
	}

	protected override void PageCleanUp()
	{
		// Unsubscribing happens here and not in OnDisappearing, so the handlers stay active while
		// the page is hidden.
		UnSubscribeToPageEvents();
		base.PageCleanUp();
	}

	/// <summary>
	/// UnSubscribes from page events.
	/// </summary>
	private void UnSubscribeToPageEvents()
	{
		MessagingCenter.Instance.Unsubscribe<MainTabPage, AppStateChangeEventArgs>(this, "AppStateChanged");
		MessagingCenter.Instance.Unsubscribe<MainTabPageViewModel, string>(this, "MainTabPositionChanged");
	}
}
