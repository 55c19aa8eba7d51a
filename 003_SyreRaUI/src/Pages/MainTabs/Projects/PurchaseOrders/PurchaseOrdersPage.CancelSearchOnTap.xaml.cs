using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders;
using Microsoft.Maui.Controls.Xaml;

namespace SyreRa.UI.Pages.MainTabs.Projects.PurchaseOrders;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PurchaseOrdersPage : BaseAppPage<IPurchaseOrdersPageViewModel>
{
    public PurchaseOrdersPage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// A tap anywhere on the page cancels the active search.
    /// </summary>
    void OnPageTapped(object sender, TappedEventArgs e)
    {
        SearchView.OnCancelSearch(sender, e);
    }
}
