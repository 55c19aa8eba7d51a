namespace SyreRa.Core.Entities.Enums;

public enum PurchaseOrderLineItemState
{
    AddLineItem,
    EditLineItem,
    ViewLineItem,
    Add,
    View,
    DeleteLineItem,
    Delete
}
