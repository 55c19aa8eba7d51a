using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Requests.Projects;

/// <summary>
/// Which files the user may upload to a project item of this kind.
/// </summary>
public class MediaUploadSettingsRequest : ProjectBaseRequest
{
    public MediaAssociationType MediaAssociationType { get; set; }
}
