using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Authorization;
using MessagingCenter = Microsoft.Maui.Controls.MessagingCenter;

namespace SyreRa.Core.Repositories;

/// <summary>
/// Holds the signed-in user's permissions as the server last reported them.
/// </summary>
public class PermissionsHelper(IPermissionsService permissionsService) : IPermissionsHelper
{
    private const string PermissionsChangedMessage = "Permissions Have Changed";
    private readonly IPermissionsService _permissionsService = permissionsService;

    /// <summary>
    /// Null until UpdatePermissions has loaded them.
    /// </summary>
    public UserPermissions Permissions { get; private set; }

    /// <summary>
    /// A failed fetch (null) keeps the permissions loaded before and tells nobody. Pages listen
    /// under the interface and the time entries page under this class, so both hear the news.
    /// </summary>
    public async Task UpdatePermissions()
    {
        var permissions = await _permissionsService.GetPermissions();
        if (permissions is null) return;

        Permissions = permissions;
        MessagingCenter.Instance.Send<IPermissionsHelper, UserPermissions>(this, PermissionsChangedMessage, permissions);
        MessagingCenter.Instance.Send<PermissionsHelper, UserPermissions>(this, PermissionsChangedMessage, permissions);
    }
}
