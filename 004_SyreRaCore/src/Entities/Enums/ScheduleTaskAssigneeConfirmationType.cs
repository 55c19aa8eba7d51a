/*
 * Assignee confirmation states; None is 0 and the default, and Decline is 3.
 */
namespace SyreRa.Core.Entities.Enums;

public enum ScheduleTaskAssigneeConfirmationType
{
    None,
    Confirmed,
    Unconfirmed,
    Decline
}
