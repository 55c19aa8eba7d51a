namespace SyreRa.Core.Entities.Requests.Projects;

/// <summary>
/// The projects whose status counts are asked for.
/// </summary>
public class ProjectIdListRequest : BaseRequest
{
    public List<int> ProjectIds { get; set; }
}
