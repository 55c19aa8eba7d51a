/*
 * Purchase orders page that passes its controller to the generic base page, then builds its
 * XAML-declared layout.
 */
using System.Diagnostics.CodeAnalysis;
using SyreRa.Presenters.Controllers.Screens.MainTabs.PurchaseOrders;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders;

namespace SyreRa.UI.Pages.MainTabs.Projects.PurchaseOrders;
public partial class PurchaseOrdersPage : BaseAppPage<IPurchaseOrdersPageViewModel>
{
    public PurchaseOrdersPage(IPurchaseOrdersPageController controller) : base(controller)
    {
        // Builds the controls declared in this page's XAML.
        InitializeComponent();
    }
}
