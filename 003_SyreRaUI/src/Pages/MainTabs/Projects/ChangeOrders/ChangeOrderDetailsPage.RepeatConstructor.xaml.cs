/*
 * Builds the change order details page, loading its XAML markup and binding it to ViewModel.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Utilities;

namespace SyreRa.UI.Pages.MainTabs.Projects.ChangeOrders;

public partial class ChangeOrderDetailsPage : BaseAppPage<IChangeOrderDetailsPageViewModel>
{
    public ChangeOrderDetailsPage()
    {
        InitializeComponent();
        // Markup bindings without their own source resolve against ViewModel.
        BindingContext = ViewModel;
    }
}
