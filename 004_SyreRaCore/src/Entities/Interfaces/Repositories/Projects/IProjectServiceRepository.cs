/*
 * Every query takes two optional flags: shouldFetchFromService defaults to true and
 * shouldReturnLocalDataFirst to false, so a call that passes only ids uses those defaults.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Authorization;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.Overview;

namespace SyreRa.Core.Entities.Interfaces.Repositories.Projects;

/// <summary>Project lists and project pages, cached through the local document store.</summary>
public interface IProjectServiceRepository
{
    /// <summary>
    /// Takes no group id, unlike GetProjectsForUser; both return basic project info for the given
    /// list of statuses.
    /// </summary>
    Task<List<ProjectBasicInfo>> GetProjectsWithContractor(List<ProjectStatus> projectStatuses, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false);
    Task<List<ProjectBasicInfo>> GetProjectsForUser(int groupId, List<ProjectStatus> projectStatuses, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false);
    /// <summary>
    /// Takes a list of project ids and returns ProjectStatusInfo items in one list.
    /// </summary>
    Task<List<ProjectStatusInfo>> GetProjectsForUserTotalsCount(List<int> projectIds, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false);
    Task<ProjectInfo> GetProjectInfo(int projectId, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false);
    Task<ProjectMilestonesInfo> GetProjectMilestoneTasks(int projectId, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false);
    /// <summary>
    /// The only query here that needs a contractor id in addition to the project id.
    /// </summary>
    Task<ProjectOverview> GetProjectOverview(int projectId, int contractorId, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false);
    Task<ProjectCountInfo> GetProjectCountInfo(int projectId, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false);
    /// <summary>
    /// Returns the same ProjectClientPermissions type as IProjectClientPermissionsRepository, but
    /// takes the two fetch flags instead of a secondsToRefresh count.
    /// </summary>
    Task<ProjectClientPermissions> GetClientPermissionsForProjectAsync(int projectId, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false);
}
