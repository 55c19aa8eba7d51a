/*
 * Contract for viewing, adding or editing one purchase order line item. It covers the description,
 * a unit type chosen from a list, accounting and variance codes, an edit-state flag, and unit
 * price, quantity and total as decimals. Commands pick codes, return, or delete the item.
 */
using SyreRa.Components.DisplayModels;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders
{
    public interface IViewAddEditPurchaseOrderLineItemPageViewModel : INavigatingViewModel
    {
        bool IsLineItemInEditState { get; set; }
        bool IsVariancePO { get; set; }
        string LineItemDescription { get; set; }
        string PageTitle { get; set; }
        ObservableRangeCollection<SelectableItemDisplayModel> AvailableUnitTypes { get; set; }
        SelectableItemDisplayModel SelectedUnitType { get; set; }
        SelectableItemDisplayModel AccountingCode { get; set; }
        SelectableItemDisplayModel VarianceCode { get; set; }
        decimal UnitPrice { get; set; }
        decimal Quantity { get; set; }
        /// <summary>
        /// Total is settable on its own. This contract does not tie it to UnitPrice and Quantity,
        /// so the implementer keeps all three in step.
        /// </summary>
        decimal Total { get; set; }
        string UserCurrencySymbol { get; set; }
        ICommand NavigateToAccountingCodeSettingsPage { get; }
        ICommand NavigateToVarianceCodeSettingsPage { get; }
        ICommand PopoutToAddEditPurchaseOrder { get; }
        bool CanUserDeleteLineItem { get; set; }
        ICommand DeleteLineItem { get; }
    }
}
