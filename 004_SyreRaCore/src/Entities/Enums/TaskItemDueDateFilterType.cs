/*
 * Every number is explicit, from 0 to 14, so values stay fixed if members are reordered.
 * OverDueAndUpComing is an alias equal to 12, not a fifteenth value, and Unspecified is 14.
 */
namespace SyreRa.Core.Entities.Enums;

public enum TaskItemDueDateFilterType
{
    Overdue = 0,
    OverdueAndToday = 1,
    Today = 2,
    Tomorrow = 3,
    Next7Days = 4,
    OverdueAndNext7Days = 5,
    EverythingStartingIn30days = 6,
    EverythingStartingToday = 7,
    AllSchedule = 8,
    AllOpen = 9,
    AllCompleted = 10,
    Next90Days = 11,
    OverdueAndNext90Days = 12,
    // The Tasks tab's default: overdue and the next 90 days.
    OverDueAndUpComing = OverdueAndNext90Days,
    All = 13,
    Unspecified = 14
}
