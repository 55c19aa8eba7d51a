using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Projects.Shared;

/// <summary>
/// Whether clients and partners may see uploaded media: the default for new files and whether the
/// user may change it (Customizable) or never shows it (Hidden).
/// </summary>
public class MediaVisibilityUserSettings
{
    public bool DefaultClientUserFileVisibilityValue { get; set; }

    public MediaVisibilityType ClientUserFileVisibilityType { get; set; }

    public bool DefaultPartnerUserFileVisibilityValue { get; set; }

    public MediaVisibilityType PartnerUserFileVisibilityType { get; set; }
}
