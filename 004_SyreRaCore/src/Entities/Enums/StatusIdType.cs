namespace SyreRa.Core.Entities.Enums;

public enum StatusIdType
{
    Draft,
    Released,
    Accepted,
    Billed,
    ReadyToPay,
    Paid,
    CreditUsed,
    Declined,
    Voided
}
