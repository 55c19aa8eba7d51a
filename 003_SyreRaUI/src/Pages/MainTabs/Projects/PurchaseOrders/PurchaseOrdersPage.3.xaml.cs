using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders;
using Microsoft.Maui.Controls.Xaml;

namespace SyreRa.UI.Pages.MainTabs.Projects.PurchaseOrders;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PurchaseOrdersPage : BaseAppPage<IPurchaseOrdersPageViewModel>
{
}
