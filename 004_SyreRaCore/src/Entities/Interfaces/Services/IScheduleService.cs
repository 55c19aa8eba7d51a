/*
 * Schedule calls for a project; task details, the last published task and the closest task come
 * back as raw strings, while publish updates, the work-day schedule and the full task list
 * including milestones are typed.
 */
using SyreRa.Core.Entities.Requests.Projects.Schedule;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.Schedule;
using SyreRa.Core.Entities.Responses.Schedule;

namespace SyreRa.Core.Entities.Interfaces.Services;

public interface IScheduleService
{
    /// <summary>
    /// Returns a string where IScheduleRepository's method of the same name returns a
    /// ScheduleTaskDetailItem.
    /// </summary>
    Task<string> GetScheduleTaskDetails(int taskId, int projectId);
    Task<ScheduleTaskPublishOperationResult> UpdatePublishedScheduleTask(UpdateScheduleTaskItemRequest data);
    Task<ProjectWorkDayScheduleResponse> GetProjectWorkDaySchedule(int projectId);
    Task<string> GetLastPublishedTaskInfo(int projectId);
    Task<ScheduleTaskItemsListResponse> GetAllScheduleTaskItemsIncludingMileStones(int projectId);
    Task<string> GetClosestScheduleTask(int projectId, int sequenceNumber);
}
