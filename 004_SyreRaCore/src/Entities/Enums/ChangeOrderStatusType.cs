/*
 * Ten statuses; Voided and Void, and likewise Declined, Rejected and Denied, are distinct values.
 */
namespace SyreRa.Core.Entities.Enums;

public enum ChangeOrderStatusType
{
    Declined,
    Approved,
    Voided,
    Submitted,
    Draft,
    Void,
    None,
    Pending,
    Rejected,
    Denied
}
