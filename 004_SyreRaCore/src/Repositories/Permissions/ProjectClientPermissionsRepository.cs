/*
 * Returns client permissions for a project through GetOrRefresh, passing the instance's
 * dictionary, the project id as key, the current contractor id read at call time and
 * secondsToRefresh. ProjectServiceRepository.GetClientPermissionsForProjectAsync makes the same
 * service call but keeps its result in the document store, not here.
 */
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.Permissions;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Repository;
using SyreRa.Core.Entities.Responses.Authorization;

namespace SyreRa.Core.Repositories.Permissions;

/// <summary>
/// Caches what clients may see of each project, tagged with the contractor and the fetch time.
/// </summary>
public class ProjectClientPermissionsRepository(IProjectClientService projectClientService, IUserDataHelper userDataHelper) : BaseServiceRepository, IProjectClientPermissionsRepository
{
    private readonly IProjectClientService _projectClientService = projectClientService;
    private readonly IUserDataHelper _userDataHelper = userDataHelper;
    /// <summary>
    /// One entry per project id, whatever the contractor.
    /// </summary>
    private readonly Dictionary<int, GenericBaseRepositoryResponse<ProjectClientPermissions>> _permissions = [];

    public async Task<ProjectClientPermissions> GetClientPermissionForProjectAsync(int projectId, int secondsToRefresh)
    {
        return await GetOrRefresh(_permissions, projectId, _userDataHelper.GetUserData().ContractorId, secondsToRefresh,
            async () => await _projectClientService.GetClientPermissionsForProject(projectId));
    }
}
