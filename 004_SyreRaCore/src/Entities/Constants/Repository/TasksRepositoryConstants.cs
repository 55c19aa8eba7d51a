/*
 * Builds task document ids from a prefix and the project id. Task item lists also append the due
 * date filter in its enum text form, so each filter gets its own document.
 */
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Constants.Repository;

public static class TasksRepositoryConstants
{
    public const string TasksDataDocument = "tasksDataDocument";

    public const string ScheduleTaskItemsList = "scheduleTaskItemsListDocument";

    public static string GetCanUpdateSchedulePermission(int projectId) => $"{TasksDataDocument}_{projectId}";

    public static string GetScheduleTaskItemsList(int projectId, TaskItemDueDateFilterType dueDateFilter) => $"{ScheduleTaskItemsList}_{projectId}_{dueDateFilter}";
}
