namespace SyreRa.Core.Entities.Enums;

/// <summary>
/// The kind of conversation a notification setting belongs to.
/// </summary>
public enum NotificationAssociationType
{
    Message,
    ToDo,
    Warranty,
    Question,
    PurchaseOrder,
    Bid,
    SpecAndSelection,
    ScheduleTask,
    General
}
