/*
 * Aliases share numbers: Photo and Image are 0, and File and Files are 1, so each value has two
 * names.
 */
namespace SyreRa.Core.Entities.Enums;

public enum MediaType
{
    File = Files,
    Photo = Image,
    Image = 0,
    Files
}
