using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Requests.Projects;

public class ProjectContractorAndClientAssignableUsersRequest
{
    public int ProjectId { get; set; }

    public List<UserRole> UserRolesToFilter { get; set; }
}
