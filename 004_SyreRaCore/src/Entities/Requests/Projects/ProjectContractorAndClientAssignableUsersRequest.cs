/*
 * Project request for assignable contractor and client users, limited to the roles listed in
 * UserRolesToFilter.
 */
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Requests.Projects;

public class ProjectContractorAndClientAssignableUsersRequest : ProjectBaseRequest
{
    public List<UserRole> UserRolesToFilter { get; set; }
}
