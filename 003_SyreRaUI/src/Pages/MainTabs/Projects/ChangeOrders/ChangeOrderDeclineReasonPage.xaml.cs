using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.ChangeOrders;

namespace SyreRa.UI.Pages.MainTabs.Projects.ChangeOrders;

public partial class ChangeOrderDeclineReasonPage
	: BaseAppPage<IChangeOrderDeclineReasonPageViewModel>
{
	public ChangeOrderDeclineReasonPage()
	{
		InitializeComponent();
	}

	protected override void OnAppearing()
	{
		// Subscribed only while the page is shown, so the view model's focus request reaches this
		// page alone; OnDisappearing removes it, which keeps repeated appearances from stacking
		// handlers.
		MessagingCenter.Instance.Subscribe<ChangeOrderDeclineReasonPageViewModel>(
			this,
			"FocusChangeOrderDeclineReasonTextEditor",
			sender => FocusDeclineReasonTextEditor()
		);

		base.OnAppearing();
		FocusDeclineReasonTextEditor();
	}

	protected override void OnDisappearing()
	{
		base.OnDisappearing();

		MessagingCenter.Instance.Unsubscribe<ChangeOrderDeclineReasonPageViewModel>(this, "FocusChangeOrderDeclineReasonTextEditor");
	}

	private void FocusDeclineReasonTextEditor()
	{
		// Focus must be changed on the UI thread, and the message may arrive from elsewhere.
		Device.BeginInvokeOnMainThread(async () =>
		{
			if (declineReasonEditor.IsFocused)
				return;

			// FIX => FOR SOME STRANGE REASON THE EDITOR WOULD NOT FORCUS WHEN THE PAGE DOES.
			// HoweverI found out that I can have the editor lose and gain focus after the screen
			// has opened, without needing to dismiss the keyboard or use the field at all.
			// By default Maui Pages have an animated transistion here by default, so the easiest reliable
			// way to make this work is to wait for the animation to end. Thid delay value works well for
			// both On iPhone & Pixel 8 Pro
			await Task.Delay(250);
			// Waits out the page's opening transition before setting focus; focusing right away
			// did not take. The existing IsFocused check means a repeat request while already
			// focused does nothing.
			declineReasonEditor.HasInitialFocus = true;
		});
	}
}
