using SyreRa.Core.Entities.Responses.Authorization;

namespace SyreRa.Core.Entities.Interfaces.Repositories;

/// <summary>The signed-in user's permissions, loaded by UpdatePermissions.</summary>
public interface IPermissionsHelper
{
    UserPermissions Permissions { get; }
    Task UpdatePermissions();
}
