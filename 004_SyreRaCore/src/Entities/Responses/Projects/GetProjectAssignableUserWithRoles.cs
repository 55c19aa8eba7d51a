using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Projects;

/// <summary>
/// Cached assignable users of one project, limited to the roles asked for.
/// </summary>
public class GetProjectAssignableUserWithRoles : GetProjectAssignableUser
{
    public List<UserRole> UserRolesToFilter { get; set; }

    public int ContractorId { get; set; }
}
