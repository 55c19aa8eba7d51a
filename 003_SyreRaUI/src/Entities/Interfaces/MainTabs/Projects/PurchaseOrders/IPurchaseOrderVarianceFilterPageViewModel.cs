/*
 * Search page contract for picking a variance purchase order: a selectable list, an empty-result
 * flag, and a command to return to the add or edit page.
 */
using SyreRa.Components.DisplayModels;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders
{
    public interface IPurchaseOrderVarianceFilterPageViewModel : ISyreRaSearchViewModel
    {
        ObservableRangeCollection<SelectableItemDisplayModel> PurchaseOrdersDisplayList { get; set; }
        ICommand PopoutToAddEditPurchaseOrder { get; }
        bool ShowNoPurchaseOrdersScreen { get; set; }
    }
}
