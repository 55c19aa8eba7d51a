/*
 * Keeps a page locked to landscape while it is visible by sending orientation messages through the
 * default weak-reference messenger: a landscape lock when it appears and an unlock when it
 * disappears.
 */
using CommunityToolkit.Mvvm.Messaging;
using SyreRa.Core.Entities.Messages;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;

namespace SyreRa.UI.Pages.MainTabs.Projects.ChangeOrders;

public partial class ChangeOrderApprovalSignaturePage :
    BaseAppPage<IChangeOrderApprovalSignaturePageViewModel>
{
	public ChangeOrderApprovalSignaturePage()
	{
		this.InitializeComponent();
	}

    protected override void OnAppearing()
    {
        // The lock request is sent before the base appearing logic runs.
        WeakReferenceMessenger.Default.Send(
            new ScreenOrientationMessage(OrientationLockState.MustBeLandscape));

        base.OnAppearing();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        // Unlocking after the base handling releases the landscape lock once this page is no
        // longer shown.
        WeakReferenceMessenger.Default.Send(
            new ScreenOrientationMessage(OrientationLockState.Unlocked));
    }
}
