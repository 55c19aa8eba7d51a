namespace SyreRa.Core.Entities.Requests.Projects.Schedule;

public class ProjectWorkDayScheduleRequest
{
    public int ProjectId { get; set; }
}
