/*
 * Schedule task list for a project and due-date filter, taking a secondsToRefresh count instead of
 * the fetch flags used by ITasksRepository.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Projects.Schedule;

namespace SyreRa.Core.Entities.Interfaces.Repositories.TasksService;

public interface ITasksServiceRepository
{
    Task<ScheduleTaskItemsListResponse> GetScheduleTaskItemsList(int projectId, TaskItemDueDateFilterType dueDateFilter, int secondsToRefresh);
}
