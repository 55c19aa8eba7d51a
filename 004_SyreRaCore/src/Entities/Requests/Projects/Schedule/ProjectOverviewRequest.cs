namespace SyreRa.Core.Entities.Requests.Projects.Schedule;

public class ProjectOverviewRequest
{
    public int ProjectId { get; set; }
}
