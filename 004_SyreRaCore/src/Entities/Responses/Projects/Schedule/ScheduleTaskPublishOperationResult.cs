/*
 * Adds to OperationResult the time the schedule tasks were published.
 */
using SyreRa.Core.Entities.Responses;

namespace SyreRa.Core.Entities.Responses.Projects.Schedule;

public class ScheduleTaskPublishOperationResult : OperationResult
{

    public DateTime ScheduledTaskPublishedTime { get; set; }

}
