/*
 * Schedule task list for a project, filtered by a due-date filter type, and a boolean for whether
 * the schedule may be updated; both take the same optional fetch flags.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Projects.Schedule;

namespace SyreRa.Core.Entities.Interfaces.Repositories.Schedule;

public interface ITasksRepository
{
    Task<ScheduleTaskItemsListResponse> GetScheduleTaskItemsList(int projectId, TaskItemDueDateFilterType dueDateFilter, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false);
    Task<bool> GetCanUpdateSchedulePermission(int projectId, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false);
}
