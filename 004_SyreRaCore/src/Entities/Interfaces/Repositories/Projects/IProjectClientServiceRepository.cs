/*
 * Async lookup of a project's media upload settings, including supported extensions, per media
 * association type, taking a secondsToRefresh count.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Projects.Shared;

namespace SyreRa.Core.Entities.Interfaces.Repositories.Projects;

public interface IProjectClientServiceRepository
{
    Task<MediaSupportedExtensionResponse> GetUserMediaUploadSettingsForProjectAsync(int projectId, MediaAssociationType mediaAssociationType, int secondsToRefresh);
}
