/*
 * Selects which content a one-row list page shows; Default is the first value, zero.
 */
namespace SyreRa.UI.Entities.Enums.Shared
{
    public enum DefaultOneRowListPageType
    {
        Default,
        ViewChangeOrderNotificationRecipients,
        OtherApprovedChangeOrders,
        PurchaseOrderNotificationRecipients
    }
}
