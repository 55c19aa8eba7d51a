namespace SyreRa.Core.Entities.Requests.Projects.Schedule;

public class ScheduleTaskDetailRequest
{
    public int TaskId { get; set; }

    public int ProjectId { get; set; }
}
