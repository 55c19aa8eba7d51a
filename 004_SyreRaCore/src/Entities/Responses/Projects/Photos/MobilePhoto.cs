/*
 * One photo in a project list, with its file name, thumbnail URL, description, file OID, special
 * file type and labels.
 */
using SyreRa.Core.Entities.Responses.Projects.Shared;
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Projects.Photos;

public class MobilePhoto
{
    public string FileName { get; set; }

    public string ThumbnailUrl { get; set; }

    public string Description { get; set; }

    public int FileOid { get; set; }

    public SpecialFileType SpecialFileType { get; set; }

    public List<MediaLabels> Labels { get; set; }
}
