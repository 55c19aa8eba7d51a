namespace SyreRa.Core.Entities.Responses.Projects.Shared;

public class MediaSupportedExtensionResponse
{
    public string SupportedMediaExtensions { get; set; }

    public string MediaVisibilityUserSettings { get; set; }

    public string MediaLabelsList { get; set; }
}
