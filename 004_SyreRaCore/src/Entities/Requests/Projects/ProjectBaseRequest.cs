namespace SyreRa.Core.Entities.Requests.Projects;

public class ProjectBaseRequest
{
    public int ProjectId { get; set; }
}
