using Newtonsoft.Json;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests;
using SyreRa.Core.Entities.Responses;

namespace SyreRa.Core.Repositories;

/// <summary>
/// The running app version, and whether the server lists a newer one that the running version
/// can no longer work with.
/// </summary>
public class VersionHelper(IVersionService versionService) : IVersionHelper
{
    private readonly IVersionService _versionService = versionService;

    public string AppVersion => AppInfo.VersionString;

    /// <summary>
    /// Asked before sign-in too, so the request carries no user. A failed call (blank answer)
    /// counts as not breaking, so the app stays usable.
    /// </summary>
    public async Task<bool> IsLatestVersionBreaking()
    {
        var request = new VersionRequest { CurrentVersion = AppVersion };
        var json = await _versionService.GetNewerVersions(request);
        if (json.IsBlank()) return false;

        var newerVersions = JsonConvert.DeserializeObject<List<NewerVersion>>(json) ?? [];
        return newerVersions.Any(version => version.IsBreaking);
    }
}
