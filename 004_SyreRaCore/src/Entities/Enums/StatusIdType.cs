namespace SyreRa.Core.Entities.Enums;

/// <summary>
/// The statuses the purchase order filter offers, by the number of the same status in
/// PurchaseOrderStatusType, which the list compares them with.
/// </summary>
public enum StatusIdType
{
    Draft = (int)PurchaseOrderStatusType.Draft,
    Released = (int)PurchaseOrderStatusType.Active,
    Accepted = (int)PurchaseOrderStatusType.Accepted,
    Billed = (int)PurchaseOrderStatusType.Billed,
    ReadyToPay = (int)PurchaseOrderStatusType.ReadyToPay,
    Paid = (int)PurchaseOrderStatusType.Paid,
    CreditUsed = (int)PurchaseOrderStatusType.CreditUsed,
    Declined = (int)PurchaseOrderStatusType.Declined,
    Voided = (int)PurchaseOrderStatusType.Void
}
