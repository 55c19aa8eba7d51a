/*
 * Builds the change order page from an injected view model, which becomes its binding context.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;

namespace SyreRa.UI.Pages.MainTabs.Projects.ChangeOrders;

[XamlCompilation(XamlCompilationOptions.Compile)]
[XamlFilePath("UI/Pages/MainTabs/Projects/ChangeOrders/AddEditChangeOrderPage.xaml")]
public partial class AddEditChangeOrderPage : BaseAppPage<IAddEditChangeOrderPageViewModel>
{
	IAddEditChangeOrderPageViewModel vm;

	public AddEditChangeOrderPage(IAddEditChangeOrderPageViewModel _vm)
	{
		// Set before InitializeComponent so the XAML's bindings find the view model as they are
		// created.
		BindingContext = vm = _vm;

		InitializeComponent();
	}
}
