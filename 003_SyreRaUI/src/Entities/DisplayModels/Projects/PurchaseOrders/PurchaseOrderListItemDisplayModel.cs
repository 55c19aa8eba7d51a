/*
 * Extends the three-row list item for a purchase order with its total, status, variance type,
 * number and IssuedTo id; no property raises change notifications.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.UI.Entities.DisplayModels.Defaults;

namespace SyreRa.UI.Entities.DisplayModels.Projects.PurchaseOrders;

public class PurchaseOrderListItemDisplayModel : DefaultThreeRowDisplayModel
{
    public decimal PurchaseOrderTotal { get; set; }
    public PurchaseOrderStatusType PurchaseOrderStatusType { get; set; }
    public PurchaseOrderVarianceType PurchaseOrderVarianceType { get; set; }
    public int IssuedTo { get; set; }
    public long Number { get; set; }
}
