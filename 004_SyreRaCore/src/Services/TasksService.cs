/*
 * Fetches task lists, assignable users and schedule data from the server's "WorkItems" controller.
 * Each method builds a base request through the HTTP helper, adds the assignee, project or
 * due-date filter, and posts it to ControllerName plus an action. Two schedule calls return the
 * raw response string instead of a typed object. One of them hits the same action as the typed
 * schedule list.
 */
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests.Tasks;
using SyreRa.Core.Entities.Responses.Projects.Schedule;
using SyreRa.Core.Entities.Responses.Tasks;
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Services;

public class TasksService : ServiceBase, ITasksService
{
    private readonly IHttpHelper _httpHelper;

    public TasksService(IHttpHelper httpHelper)
    {
        _httpHelper = httpHelper;
    }

    protected override string ControllerName => "WorkItems";

    /// <summary>
    /// This is the only call in this class that asks for the helper's longest timeout.
    /// </summary>
    public async Task<TaskItemsResponse> GetTaskItemsList(int assigneeId, UserType userType,  TaskItemDueDateFilterType dueDateFilter)
    {
        var request = _httpHelper.GetBaseRequest<TaskItemsRequest>();
        request.AssigneeId = assigneeId;
        request.AssigneeUserType = userType;
        request.TaskItemDueDate = dueDateFilter;
        return await _httpHelper.SendRequest<TaskItemsResponse, TaskItemsRequest>(request, $"{ControllerName}/GetWorkItems", useMaxTimeOut: true);
    }

    /// <summary>
    /// The base request is sent unchanged, with no filter fields.
    /// </summary>
    public async Task<List<TaskAssigneeFilterItem>> GetTaskAssigneeFilterItems()
    {
        var request = _httpHelper.GetBaseRequest<TaskAssigneeFilterItemsRequest>();
        return await _httpHelper.SendRequest<List<TaskAssigneeFilterItem>, TaskAssigneeFilterItemsRequest>(request, $"{ControllerName}/GetWorkItemAssignableUsers");
    }

    public async Task<ScheduleTaskItemsListResponse> GetScheduleTaskItemsList(int projectId, TaskItemDueDateFilterType dueDateFilter)
    {
        var request = _httpHelper.GetBaseRequest<ScheduleTaskItemsListRequest>();
        request.ProjectId = projectId;
        request.WorkItemDateFilterType = dueDateFilter;
        return await _httpHelper.SendRequest<ScheduleTaskItemsListResponse, ScheduleTaskItemsListRequest>(request, $"{ControllerName}/GetScheduleTaskItems");
    }

    /// <summary>
    /// This is the same action as GetScheduleTaskItemsList, but the body is returned as a string
    /// for the caller to parse. The null-forgiving operator checks nothing, so a null result still
    /// reaches the caller.
    /// </summary>
    public async Task<string> GetScheduleTaskItemsListInString(int projectId, TaskItemDueDateFilterType dueDateFilter)
    {
        var request = _httpHelper.GetBaseRequest<ScheduleTaskItemsListRequest>();
        request.ProjectId = projectId;
        request.WorkItemDateFilterType = dueDateFilter;
        return (await _httpHelper.SendRequest<ScheduleTaskItemsListRequest>(request, $"{ControllerName}/GetScheduleTaskItems"))!;
    }

    /// <summary>
    /// This reuses the schedule list request with only ProjectId set. WorkItemDateFilterType keeps
    /// whatever value the helper's base request gives it.
    /// </summary>
    public async Task<string> GetCanUpdateSchedulePermission(int projectId)
    {
        var request = _httpHelper.GetBaseRequest<ScheduleTaskItemsListRequest>();
        request.ProjectId = projectId;
        return (await _httpHelper.SendRequest<ScheduleTaskItemsListRequest>(request, $"{ControllerName}/GetCanUpdateSchedulePermission"))!;
    }
}
