/*
 * Returned and cached per project by ProjectClientServiceRepository: allowed media extensions,
 * visibility settings and labels.
 */
namespace SyreRa.Core.Entities.Responses.Projects.Shared;

public class MediaSupportedExtensionResponse
{
    public List<string> SupportedMediaExtensions { get; set; }

    public MediaVisibilityUserSettings MediaVisibilityUserSettings { get; set; }

    public List<MediaLabels> MediaLabelsList { get; set; }
}
