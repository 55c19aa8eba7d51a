/*
 * What media is attached to: SelectionItem at 0 through ScheduleTask at 3.
 */
namespace SyreRa.Core.Entities.Enums;

public enum MediaAssociationType
{
    SelectionItem,
    PurchaseOrder,
    General,
    ScheduleTask
}
