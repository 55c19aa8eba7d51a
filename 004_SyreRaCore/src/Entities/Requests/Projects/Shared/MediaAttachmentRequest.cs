/*
 * One media file to upload, with its name, raw bytes, description, labels and association type,
 * and separate visibility settings for client users and partner users.
 */
using SyreRa.Core.Entities.Responses.Projects.Shared;
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Requests.Projects.Shared;

public class MediaAttachmentRequest
{
    public string FileName { get; set; }

    public MediaVisibilityType ClientUserFileVisibilityType { get; set; }

    public MediaVisibilityType PartnerUserFileVisibilityType { get; set; }

    public string Description { get; set; }

    public MediaAssociationType FileAssociationType { get; set; }

    /// <summary>
    /// The whole file content travels inline in the request as bytes, so the request grows with the
    /// size of the file.
    /// </summary>
    public byte[] FileContentBytes { get; set; }

    public List<MediaLabels> MediaLabelList { get; set; }

    public Guid MediaAttachmentGuid { get; set; }
}
