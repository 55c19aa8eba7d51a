/*
 * Returns media upload settings through GetOrRefresh, keeping one entry per project and
 * MediaAssociationType in a string-keyed dictionary owned by this instance. The current contractor
 * id is read at each call and passed with secondsToRefresh.
 */
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.Projects;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Repository;
using SyreRa.Core.Entities.Responses.Projects.Shared;

namespace SyreRa.Core.Repositories.Projects;

/// <summary>
/// Caches the upload settings per project and kind of item, tagged with the contractor and the
/// time they were fetched, as SettingsServiceRepository does.
/// </summary>
public class ProjectClientServiceRepository(IProjectClientService projectClientService, IUserDataHelper userDataHelper) : BaseServiceRepository, IProjectClientServiceRepository
{
    private readonly IProjectClientService _projectClientService = projectClientService;
    private readonly IUserDataHelper _userDataHelper = userDataHelper;
    private readonly Dictionary<string, GenericBaseRepositoryResponse<MediaSupportedExtensionResponse>> _uploadSettings = [];

    public async Task<MediaSupportedExtensionResponse> GetUserMediaUploadSettingsForProjectAsync(int projectId, MediaAssociationType mediaAssociationType, int secondsToRefresh)
    {
        // Joins the project id and the enum member's name with an underscore; project 42 gives 42_
        // followed by that name, so each kind of item gets its own entry.
        var key = $"{projectId}_{mediaAssociationType}";
        return await GetOrRefresh(_uploadSettings, key, _userDataHelper.GetUserData().ContractorId, secondsToRefresh,
            async () => await _projectClientService.GetUserMediaUploadSettingsForProject(projectId, mediaAssociationType));
    }
}
