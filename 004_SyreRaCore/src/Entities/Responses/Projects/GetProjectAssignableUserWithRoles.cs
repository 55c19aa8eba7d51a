using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Projects;

public class GetProjectAssignableUserWithRoles
{
    public Task<List<AssignableUser>> Result { get; set; }

    public IEnumerable<UserRole> UserRolesToFilter { get; set; }

    public DateTime LastRefreshTime { get; set; }

    public int ContractorId { get; set; }

    public bool InactiveUsersExcluded { get; set; }

    public int ProjectId { get; set; }
}
