/*
 * Lists of assignable users: all of them, a project's contractor and client users, contractor
 * users filtered by a list of roles, and trade partner users.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Projects;

namespace SyreRa.Core.Entities.Interfaces.Services;

public interface IContractorListService
{
    Task<List<AssignableUser>> GetAssignableUsers();
    Task<List<AssignableUser>> GetProjectContractorAndClientAssignableUsers(int projectId);
    Task<List<AssignableUser>> GetAssignableContractorUsersWithRolesForProject(int projectId, List<UserRole> userRolesToFilter);
    Task<List<AssignableUser>> GetAssignableTradePartnerUsers();
}
