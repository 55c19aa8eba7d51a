/*
 * Task lists by assignee, user type and due-date filter, assignee filter items, and project
 * schedule task lists; two methods return raw strings.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Projects.Schedule;
using SyreRa.Core.Entities.Responses.Tasks;

namespace SyreRa.Core.Entities.Interfaces.Services;

public interface ITasksService
{
    Task<TaskItemsResponse> GetTaskItemsList(int assigneeId, UserType userType, TaskItemDueDateFilterType dueDateFilter);
    Task<List<TaskAssigneeFilterItem>> GetTaskAssigneeFilterItems();
    /// <summary>
    /// Same inputs as GetScheduleTaskItemsList, but returns a string instead of a
    /// ScheduleTaskItemsListResponse.
    /// </summary>
    Task<string> GetScheduleTaskItemsListInString(int projectId, TaskItemDueDateFilterType dueDateFilter);
    /// <summary>
    /// Returns a string, while ITasksRepository's method of the same name returns a bool.
    /// </summary>
    Task<string> GetCanUpdateSchedulePermission(int projectId);
    Task<ScheduleTaskItemsListResponse> GetScheduleTaskItemsList(int projectId, TaskItemDueDateFilterType dueDateFilter);
}
