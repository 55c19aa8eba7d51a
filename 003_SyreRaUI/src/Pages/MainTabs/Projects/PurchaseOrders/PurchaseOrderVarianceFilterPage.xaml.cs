/*
 * Page typed on IPurchaseOrderVarianceFilterPageViewModel through BaseAppPage; the constructor
 * only loads its XAML layout.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders;

namespace SyreRa.UI.Pages.MainTabs.Projects.PurchaseOrders;

public partial class PurchaseOrderVarianceFilterPage : BaseAppPage<IPurchaseOrderVarianceFilterPageViewModel>
{
    public PurchaseOrderVarianceFilterPage()
    {
        InitializeComponent();
    }
}
