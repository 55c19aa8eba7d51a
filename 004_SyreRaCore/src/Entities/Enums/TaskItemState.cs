/*
 * Task due states, from Late at 0 to Complete at 4.
 */
namespace SyreRa.Core.Entities.Enums;

public enum TaskItemState
{
    Late,
    DueToday,
    DueAfter,
    NoDueDate,
    Complete
}
