/*
 * Async lookup of a project's client permissions, taking a secondsToRefresh count alongside the
 * project id.
 */
using SyreRa.Core.Entities.Responses.Authorization;

namespace SyreRa.Core.Entities.Interfaces.Repositories.Permissions;

public interface IProjectClientPermissionsRepository
{
    Task<ProjectClientPermissions> GetClientPermissionForProjectAsync(int projectId, int secondsToRefresh);
}
