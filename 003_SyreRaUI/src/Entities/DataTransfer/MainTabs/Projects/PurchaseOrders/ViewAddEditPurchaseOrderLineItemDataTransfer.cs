using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Projects.PurchaseOrders;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.PurchaseOrders
{
    /// <summary>
    /// Passed between the purchase order pages and the line item page: the line item, what the
    /// page does with it (add, edit, view, delete) and whether its order is a variance order.
    /// </summary>
    public class ViewAddEditPurchaseOrderLineItemDataTransfer
    {
        public PurchaseOrderLineItem PurchaseOrderLineItem { get; set; }

        public bool IsVariancePO { get; set; }

        public PurchaseOrderLineItemState LineItemState { get; set; }
    }
}
