using SyreRa.Core.Entities.Requests;

namespace SyreRa.Core.Entities.Requests.Projects;

/// <summary>
/// A base request about one project.
/// </summary>
public class ProjectBaseRequest : BaseRequest
{
    public int ProjectId { get; set; }
}
