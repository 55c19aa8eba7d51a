/*
 * Adds a ready-to-pay flag and an amount to the three-row list item.
 */
using SyreRa.UI.Entities.DisplayModels.Defaults;

namespace SyreRa.UI.Entities.DisplayModels.Projects.PurchaseOrders;

public class PurchaseOrderBillItemDisplayModel : DefaultThreeRowDisplayModel
{
    public bool IsReadyToPay { get; set; }
    public decimal Amount { get; set; }
}
