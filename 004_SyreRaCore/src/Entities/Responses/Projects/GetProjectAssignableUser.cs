namespace SyreRa.Core.Entities.Responses.Projects;

/// <summary>
/// Cached assignable users of one project.
/// </summary>
public class GetProjectAssignableUser : GetAssignableUsers
{
    public int ProjectId { get; set; }

    public int ContractorId { get; set; }
}
