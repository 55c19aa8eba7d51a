/*
 * Page typed on IPurchaseOrderPaymentsAndCreditsPageViewModel through BaseAppPage; its constructor
 * only loads the page's XAML layout.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders;

namespace SyreRa.UI.Pages.MainTabs.Projects.PurchaseOrders;

public partial class PurchaseOrderPaymentsAndCreditsPage : BaseAppPage<IPurchaseOrderPaymentsAndCreditsPageViewModel>
{
    public PurchaseOrderPaymentsAndCreditsPage()
    {
        InitializeComponent();
    }
}
