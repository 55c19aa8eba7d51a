namespace SyreRa.Core.Entities.Responses.Projects.Schedule;

public class ScheduleTaskPublishOperationResult
{
    public bool ValidationError { get; set; }

    public DateTime ScheduledTaskPublishedTime { get; set; }

    public string ValidationErrorList { get; set; }

    public int ItemId { get; set; }
}
