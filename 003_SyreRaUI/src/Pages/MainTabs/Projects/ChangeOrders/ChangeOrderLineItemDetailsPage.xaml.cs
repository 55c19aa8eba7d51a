/*
 * Declares a XAML page whose base class is bound to the imported interface type.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;

namespace SyreRa.UI.Pages.MainTabs.Projects.ChangeOrders;

public partial class ChangeOrderLineItemDetailsPage : BaseAppPage<IChangeOrderLineItemDetailsPageViewModel>
{
    public ChangeOrderLineItemDetailsPage()
    {
        // Builds the controls declared in the XAML markup; without this call the page stays empty.
        InitializeComponent();
    }
}
