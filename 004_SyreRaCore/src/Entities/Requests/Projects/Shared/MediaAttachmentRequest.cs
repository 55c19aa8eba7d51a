using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Requests.Projects.Shared;

public class MediaAttachmentRequest
{
    public string FileContentBytes { get; set; }

    public string FileName { get; set; }

    public MediaVisibilityType ClientUserFileVisibilityType { get; set; }

    public MediaVisibilityType PartnerUserFileVisibilityType { get; set; }

    public string MediaLabelList { get; set; }

    public string Description { get; set; }

    public MediaAssociationType FileAssociationType { get; set; }

    public string MediaAttachmentGuid { get; set; }
}
