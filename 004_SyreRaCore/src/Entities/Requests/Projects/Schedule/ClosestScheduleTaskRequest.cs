namespace SyreRa.Core.Entities.Requests.Projects.Schedule;

public class ClosestScheduleTaskRequest
{
    public int ProjectId { get; set; }

    public int SequenceNumber { get; set; }
}
