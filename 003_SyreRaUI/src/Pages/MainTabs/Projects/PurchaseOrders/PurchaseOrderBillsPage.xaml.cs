/*
 * Page code-behind that binds its view model type through the generic BaseAppPage base class.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders;
using System.Diagnostics.CodeAnalysis;

namespace SyreRa.UI.Pages.MainTabs.Projects.PurchaseOrders;
public partial class PurchaseOrderBillsPage : BaseAppPage<IPurchaseOrderBillsPageViewModel>
{
    public PurchaseOrderBillsPage()
    {
        // Builds the controls declared in the page's XAML markup.
        InitializeComponent();
    }
}
