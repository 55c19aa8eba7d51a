using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Requests.Projects;

/// <summary>
/// Projects of a group (0 for all) filtered by status.
/// </summary>
public class ProjectListRequest : BaseRequest
{
    public int GroupId { get; set; }
    public List<ProjectStatus> ProjectStatuses { get; set; }
}
