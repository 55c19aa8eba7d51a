/*
 * Six display statuses; Complete at 0 and Completed at 3 are separate values.
 */
namespace SyreRa.Core.Entities.Enums;

public enum TaskItemDisplayStatus
{
    Complete,
    Pending,
    OnHold,
    Completed,
    InProgress,
    Upcoming
}
