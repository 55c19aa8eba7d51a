/*
 * Search page contract for a project's purchase orders. It holds grouped list items, filter
 * summary text, the currency symbol, an empty-state flag with its message, and add permission with
 * a toolbar icon source. Commands refresh the list, open details or add an order.
 */
using SyreRa.UI.Entities.DisplayModels.Projects.PurchaseOrders;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders
{
    public interface IPurchaseOrdersPageViewModel : ISyreRaSearchViewModel
    {
        ICommand RefreshPurchaseOrdersDisplayList { get; }
        /// <summary>
        /// PageTitle has only a getter here, while PageSubTitle is settable.
        /// </summary>
        string PageTitle { get; }
        string PageSubTitle { get; set; }
        string PurchaseOrdersFilteredByText { get; set; }
        ObservableRangeCollection<Grouping<string, PurchaseOrderListItemDisplayModel>> PurchaseOrdersDisplayList { get; set; }
        string UserCurrencySymbol { get; set; }
        ICommand NavigateToPurchaseOrderDetails { get; }
        bool ShowNoPurchaseOrdersScreen { get; set; }
        string NoPurchaseOrdersTextByProjectStatus { get; set; }
        bool CanAddPurchaseOrder { get; set; }
        ICommand NavigateToAddPurchaseOrder { get; }
        string AddPurchaseOrderToolbarItemImageSource { get; set; }
    }
}
