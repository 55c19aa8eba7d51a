namespace SyreRa.Core.Entities.Enums;

public enum ScheduleTaskAssigneeConfirmationType
{
    None,
    Confirmed,
    Unconfirmed,
    Confirm,
    Decline,
    Pending
}
