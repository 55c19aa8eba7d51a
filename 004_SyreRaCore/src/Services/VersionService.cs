/*
 * Asks the server's "Version" controller for newer app versions and returns the raw response
 * string. Any failure is logged and becomes an empty string.
 */
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests;

namespace SyreRa.Core.Services;

public class VersionService : ServiceBase, IVersionService
{
    private readonly IAnalyticsService _analyticsService;
    private readonly IHttpHelper _httpHelper;

    public VersionService(IAnalyticsService analyticsService, IHttpHelper httpHelper)
    {
        _analyticsService = analyticsService;
        _httpHelper = httpHelper;
    }

    protected override string ControllerName => "Version";

    public async Task<string> GetNewerVersions(VersionRequest request)
    {
        try
        {
            return (await _httpHelper.SendRequest(request, $"{ControllerName}/GetNewerVersions", false))!;
        }
        catch (Exception exception)
        {
            _analyticsService.LogException(exception);
            // Callers get the same empty string for every failure, so a blank result cannot be
            // told apart from an empty response.
            return string.Empty;
        }
    }
}
