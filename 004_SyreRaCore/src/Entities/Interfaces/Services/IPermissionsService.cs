/*
 * Reads user permissions; catchException defaults to true and the result may be null.
 */
using SyreRa.Core.Entities.Responses.Authorization;

namespace SyreRa.Core.Entities.Interfaces.Services;

public interface IPermissionsService
{
    Task<UserPermissions?> GetPermissions(bool catchException = true);
}
