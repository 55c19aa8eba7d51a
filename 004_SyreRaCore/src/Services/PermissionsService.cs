/*
 * Fetches the user's permissions through the HTTP helper. On any failure it either logs the
 * exception to analytics and returns null, or rethrows it, depending on catchException.
 */
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests;
using SyreRa.Core.Entities.Responses.Authorization;

namespace SyreRa.Core.Services;

/// <summary>
/// Handles Permissions for the given user
/// </summary>
public class PermissionsService(IAnalyticsService analyticsService, IHttpHelper httpHelper) : ServiceBase, IPermissionsService
{
    private readonly IAnalyticsService _analyticsService = analyticsService;
    private readonly IHttpHelper _httpHelper = httpHelper;

    protected override string ControllerName => "Permissions";

    /// <summary>
    /// Retrieves the permissions of the authenticated user.
    /// </summary>
    public async Task<UserPermissions?> GetPermissions(bool catchException = true)
    {
        var request = _httpHelper.GetBaseRequest<BaseRequest>();
        try
        {
            return await _httpHelper.SendRequest<UserPermissions, BaseRequest>(request, $"{ControllerName}/{nameof(GetPermissions)}");
        }
        catch (Exception ex)
        {
            // With the default of true, every failure becomes a null result; callers passing false
            // must handle the exception themselves.
            if (catchException)
            {
                _analyticsService.LogException(ex);
                return null;
            }
            // A bare throw keeps the original stack trace.
            throw;
        }
    }
}
