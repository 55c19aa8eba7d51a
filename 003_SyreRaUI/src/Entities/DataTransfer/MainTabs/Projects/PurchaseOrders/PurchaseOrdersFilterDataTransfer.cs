using SyreRa.Components.DisplayModels;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.PurchaseOrders
{
    /// <summary>
    /// The purchase-order filters passed between the list, the filter page and the assignee
    /// filter: the chosen assignee, status and variance, and whether the add/edit page asked.
    /// </summary>
    public class PurchaseOrdersFilterDataTransfer
    {
        public SelectableItemDisplayModel Assignee { get; set; }

        public SelectableItemDisplayModel Status { get; set; }

        public SelectableItemDisplayModel Variance { get; set; }

        public bool IsFromAddEditPurchaseOrderPage { get; set; }
    }
}
