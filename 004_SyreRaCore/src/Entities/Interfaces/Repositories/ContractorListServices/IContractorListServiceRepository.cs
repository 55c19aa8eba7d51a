/*
 * Contract for lists of assignable users: all users, trade partners, a project's contractor and
 * client users, or a project's contractor users filtered by roles. Every call takes
 * secondsToRefresh and a flag that excludes inactive users.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Projects;

namespace SyreRa.Core.Entities.Interfaces.Repositories.ContractorListServices;

public interface IContractorListServiceRepository
{
    Task<List<AssignableUser>> GetAssignableUsersList(int secondsToRefresh, bool excludeInactiveUsers);
    Task<List<AssignableUser>> GetAssignableTradePartnerUsers(int secondsToRefresh, bool excludeInactiveUsers);
    Task<List<AssignableUser>> GetProjectContractorAndClientAssignableUsers(int secondsToRefresh, int projectId, bool excludeInActiveUsers);
    Task<List<AssignableUser>> GetAssignableContractorUsersWithRolesForProject(int secondsToRefresh, int projectId, bool excludeInActiveUsers, List<UserRole> userRolesToFilter);
}
