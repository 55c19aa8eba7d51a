/*
 * Adds a private, sealed state class nested in the purchase order details page, which compiles its
 * XAML at build time.
 */
namespace SyreRa.UI.Pages.MainTabs.Projects.PurchaseOrders;

using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PurchaseOrderDetailsPage : BaseAppPage<IPurchaseOrderDetailsPageViewModel>
{
    private sealed partial class PageState
    {
        /// <summary>
        /// Takes no arguments and does no work of its own.
        /// </summary>
        public PageState()
        {
        }
    }
}
