/*
 * Its only member, PurchaseOrder, is 0.
 */
namespace SyreRa.Core.Entities.Enums;

public enum EventAssociationType
{
    PurchaseOrder
}
