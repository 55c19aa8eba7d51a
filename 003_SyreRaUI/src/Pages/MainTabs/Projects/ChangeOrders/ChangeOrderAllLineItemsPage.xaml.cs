/*
 * Code-behind for a XAML page whose base class is typed to IChangeOrderAllLineItemsPageViewModel.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;

namespace SyreRa.UI.Pages.MainTabs.Projects.ChangeOrders;

public partial class ChangeOrderAllLineItemsPage : BaseAppPage<IChangeOrderAllLineItemsPageViewModel>
{
	public ChangeOrderAllLineItemsPage()
	{
		// Builds the controls declared in the page's XAML.
		InitializeComponent();
	}
}
