/*
 * Hosts the compiled XAML page for change order approval files, typed to its view model interface
 * through the base page.
 */
namespace SyreRa.UI.Pages.MainTabs.Projects.ChangeOrders;

using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ChangeOrderApprovalFilesPage : BaseAppPage<IChangeOrderApprovalFilesPageViewModel>
{
	public ChangeOrderApprovalFilesPage()
	{
		// Builds the elements defined in the XAML, so named controls are null until this call
		// runs.
		InitializeComponent();
	}
}
