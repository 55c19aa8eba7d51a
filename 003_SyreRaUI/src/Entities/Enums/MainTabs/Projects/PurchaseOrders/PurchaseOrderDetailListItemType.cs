/*
 * Row kinds for a purchase order detail list: totals, line items, files, placeholders and add
 * buttons.
 */
namespace SyreRa.UI.Entities.Enums.MainTabs.Projects.PurchaseOrders
{
    public enum PurchaseOrderDetailListItemType
    {
        LineItemTotal,
        LineItem,
        File,
        NoAttachedFileOrPhoto,
        AddNewLineItem,
        AddMediaButton,
        NewMediaItem
    }
}
