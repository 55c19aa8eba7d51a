/*
 * Code-behind for the change order details page, typed to IChangeOrderDetailsPageViewModel through
 * its base page.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;

namespace SyreRa.UI.Pages.MainTabs.Projects.ChangeOrders;

public partial class ChangeOrderDetailsPage : BaseAppPage<IChangeOrderDetailsPageViewModel>
{
    public ChangeOrderDetailsPage()
	{
		// Builds the controls declared in this page's XAML, so it must run first.
		InitializeComponent();
	}
}
