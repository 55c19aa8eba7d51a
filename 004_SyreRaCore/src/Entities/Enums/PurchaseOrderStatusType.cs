/*
 * Twenty-four purchase order statuses, numbered from Declined at 0 to CreditUsed at 23. Any (16)
 * and AnyOrNone (11) sit among them, and Voided and Void are separate values.
 */
namespace SyreRa.Core.Entities.Enums;

public enum PurchaseOrderStatusType
{
    Declined,
    Voided,
    WaitingConfirmation,
    InProgress,
    Completed,
    CompletedPartially,
    UserDeclined,
    ReceiptCancelled,
    Neutral,
    DeliveryConfirmationPending,
    Scheduled,
    AnyOrNone,
    Draft,
    Void,
    Accepted,
    Active,
    Any,
    Submitted,
    Received,
    Closed,
    Billed,
    ReadyToPay,
    Paid,
    CreditUsed
}
