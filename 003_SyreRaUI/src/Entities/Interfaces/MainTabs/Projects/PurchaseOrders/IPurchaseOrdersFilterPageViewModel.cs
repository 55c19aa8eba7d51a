/*
 * Contract for the purchase orders filter page: option lists for status and variance, the selected
 * status, variance and assignee, and commands to open assignee filtering or return to the orders
 * page.
 */
using SyreRa.Components.DisplayModels;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders
{
    public interface IPurchaseOrdersFilterPageViewModel : INavigatingViewModel
    {
        ObservableRangeCollection<SelectableItemDisplayModel> PurchaseOrderStatusTypeList { get; set; }
        ObservableRangeCollection<SelectableItemDisplayModel> VarianceTypeList { get; set; }
        SelectableItemDisplayModel SelectedPurchaseOrderStatusType { get; set; }
        SelectableItemDisplayModel SelectedVarianceType { get; set; }
        /// <summary>
        /// SelectedAssignee has no matching options list in this contract, unlike the status and
        /// variance selections.
        /// </summary>
        SelectableItemDisplayModel SelectedAssignee { get; set; }
        ICommand PopoutToPurchaseOrdersPage { get; }
        ICommand NavigateToAssigneeFilterPage { get; }
    }
}
