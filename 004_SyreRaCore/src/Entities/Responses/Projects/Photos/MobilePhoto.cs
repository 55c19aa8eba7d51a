using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Projects.Photos;

public class MobilePhoto
{
    public string FileName { get; set; }

    public string ThumbnailUrl { get; set; }

    public string Description { get; set; }

    public string SpecialFileType { get; set; }

    public int FileOid { get; set; }
}
