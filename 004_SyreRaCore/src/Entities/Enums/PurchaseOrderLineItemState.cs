/*
 * Line item actions, from AddLineItem at 0 to DeleteLineItem at 3.
 */
namespace SyreRa.Core.Entities.Enums;

public enum PurchaseOrderLineItemState
{
    AddLineItem,
    EditLineItem,
    ViewLineItem,
    DeleteLineItem
}
