/*
 * Schedule task lookups for a project, each taking the same optional fetch-from-service and
 * local-first flags, which default to true and false.
 */
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.Schedule;

namespace SyreRa.Core.Entities.Interfaces.Repositories.Schedule;

public interface IScheduleRepository
{
    Task<PublishedScheduleTaskBasicInfo> GetLastPublishedTaskInfo(int projectId, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false);
    Task<ScheduleTaskDetailItem> GetScheduleTaskDetails(int taskId, int projectId, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false);
    /// <summary>
    /// Takes a sequence number in addition to the project id and returns basic info of a single
    /// published task.
    /// </summary>
    Task<PublishedScheduleTaskBasicInfo> GetClosestScheduleTask(int projectId, int sequenceNumber, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false);
}
