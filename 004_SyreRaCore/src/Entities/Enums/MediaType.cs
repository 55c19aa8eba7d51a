namespace SyreRa.Core.Entities.Enums;

public enum MediaType
{
    File,
    Photo,
    Image,
    Files
}
