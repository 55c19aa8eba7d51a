/*
 * Each of the three lookups passes RetrieveDocument from the base class a storage key built by
 * ScheduleRepositoryConstants, a document name, a callback that asks the schedule service, and the
 * two caller flags unchanged. The callback is a lambda, so the service is reached only if
 * RetrieveDocument invokes it. All storage goes through the injected data storage services, and
 * this class holds no state of its own.
 */
using SyreRa.Core.Entities.Constants.Repository;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Repositories.Schedule;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.Schedule;

namespace SyreRa.Core.Repositories.Schedule;

/// <summary>
/// Serves a project's schedule tasks from the local document store and refreshes them from the
/// schedule service, which returns them as JSON.
/// </summary>
public class ScheduleRepository(IScheduleService scheduleService, IDataStorageServices dataStorageServices) : BaseServiceRepository, IScheduleRepository
{
    private readonly IScheduleService _scheduleService = scheduleService;
    private readonly IDataStorageServices _dataStorageServices = dataStorageServices;

    public async Task<PublishedScheduleTaskBasicInfo> GetLastPublishedTaskInfo(int projectId, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false) =>
        await RetrieveDocument<PublishedScheduleTaskBasicInfo>(_dataStorageServices, ScheduleRepositoryConstants.GetLastPublishedTaskInfo(projectId), "LastPublishedTaskInfo",
            async () => await _scheduleService.GetLastPublishedTaskInfo(projectId), shouldFetchFromService, shouldReturnLocalDataFirst);

    /// <summary>
    /// The stored document key comes from the task id alone, while the service call also receives
    /// the project id. So the same task asked for under two project ids maps to one stored key.
    /// </summary>
    public async Task<ScheduleTaskDetailItem> GetScheduleTaskDetails(int taskId, int projectId, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false) =>
        await RetrieveDocument<ScheduleTaskDetailItem>(_dataStorageServices, ScheduleRepositoryConstants.GetScheduleTaskDetails(taskId), "ScheduleTaskDetails",
            async () => await _scheduleService.GetScheduleTaskDetails(taskId, projectId), shouldFetchFromService, shouldReturnLocalDataFirst);

    /// <summary>
    /// The key combines the project id and the sequence number, so each sequence number of a
    /// project is stored separately.
    /// </summary>
    public async Task<PublishedScheduleTaskBasicInfo> GetClosestScheduleTask(int projectId, int sequenceNumber, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false) =>
        await RetrieveDocument<PublishedScheduleTaskBasicInfo>(_dataStorageServices, ScheduleRepositoryConstants.GetClosestScheduleTask(projectId, sequenceNumber), "ClosestScheduleTask",
            async () => await _scheduleService.GetClosestScheduleTask(projectId, sequenceNumber), shouldFetchFromService, shouldReturnLocalDataFirst);
}
