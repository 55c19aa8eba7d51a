/*
 * Builds a text key from the project id and the due-date filter, then lets GetOrRefresh from the
 * base class serve the cached task list or call the tasks service. The current contractor id and
 * the caller's refresh age go along with it.
 */
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.TasksService;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Repository;
using SyreRa.Core.Entities.Responses.Projects.Schedule;

namespace SyreRa.Core.Repositories.TasksService;

/// <summary>
/// Caches a project's schedule task list per due-date filter, tagged with the contractor and the
/// fetch time.
/// </summary>
public class TasksServiceRepository(ITasksService tasksService, IUserDataHelper userDataHelper) : BaseServiceRepository, ITasksServiceRepository
{
    private readonly ITasksService _tasksService = tasksService;
    private readonly IUserDataHelper _userDataHelper = userDataHelper;
    private readonly Dictionary<string, GenericBaseRepositoryResponse<ScheduleTaskItemsListResponse>> _taskLists = [];

    public async Task<ScheduleTaskItemsListResponse> GetScheduleTaskItemsList(int projectId, TaskItemDueDateFilterType dueDateFilter, int secondsToRefresh)
    {
        // Enum interpolation gives the member name, so project 42 yields 42_ followed by that
        // name, and each filter of a project gets its own entry.
        var key = $"{projectId}_{dueDateFilter}";
        return await GetOrRefresh(_taskLists, key, _userDataHelper.GetUserData().ContractorId, secondsToRefresh,
            async () => await _tasksService.GetScheduleTaskItemsList(projectId, dueDateFilter));
    }
}
