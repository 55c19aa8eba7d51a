/*
 * Request carrying an edited schedule task, together with flags that ask for dependent tasks to be
 * updated and for the schedule to be published.
 */
using SyreRa.Core.Entities.Requests.Projects;
using SyreRa.Core.Entities.Responses.Projects.Schedule;

namespace SyreRa.Core.Entities.Requests.Projects.Schedule;

public class UpdateScheduleTaskItemRequest : ProjectBaseRequest
{
    public ScheduleTaskDetailItem ScheduleTask { get; set; }

    public bool UpdateDependentTasks { get; set; }

    public bool IsPublishScheduleRequired { get; set; }

    /// <summary>
    /// An int that defaults to 0 when the caller does not set it.
    /// </summary>
    public int AddTaskBelowOId { get; set; }
}
