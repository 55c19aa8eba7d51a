namespace SyreRa.Core.Entities.Enums;

public enum TaskItemDueDateFilterType
{
    EverythingStartingIn30days,
    EverythingStartingToday,
    AllSchedule,
    AllOpen,
    AllCompleted,
    All,
    OverDueAndUpComing,
    Unspecified
}
