using SyreRa.Core.Entities.Constants.Repository;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Repositories.Schedule;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Projects.Schedule;

namespace SyreRa.Core.Repositories.Schedule;

/// <summary>
/// Serves a project's task list and schedule permission from the local document store and
/// refreshes them from the tasks service, which returns them as JSON.
/// </summary>
public class TasksRepository(ITasksService tasksService, IDataStorageServices dataStorageServices) : BaseServiceRepository, ITasksRepository
{
    private readonly ITasksService _tasksService = tasksService;
    private readonly IDataStorageServices _dataStorageServices = dataStorageServices;

    public async Task<ScheduleTaskItemsListResponse> GetScheduleTaskItemsList(int projectId, TaskItemDueDateFilterType dueDateFilter, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false) =>
        await RetrieveDocument<ScheduleTaskItemsListResponse>(_dataStorageServices, TasksRepositoryConstants.GetScheduleTaskItemsList(projectId, dueDateFilter), "ScheduleTaskItemsList",
            async () => await _tasksService.GetScheduleTaskItemsListInString(projectId, dueDateFilter), shouldFetchFromService, shouldReturnLocalDataFirst);

    /// <summary>
    /// Nothing stored and nothing fetched reads as no permission.
    /// </summary>
    public async Task<bool> GetCanUpdateSchedulePermission(int projectId, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false) =>
        await RetrieveDocument<bool>(_dataStorageServices, TasksRepositoryConstants.GetCanUpdateSchedulePermission(projectId), "CanUpdateSchedulePermission",
            async () => await _tasksService.GetCanUpdateSchedulePermission(projectId), shouldFetchFromService, shouldReturnLocalDataFirst);
}
