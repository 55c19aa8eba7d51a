/*
 * File kinds; pairs differing only in spelling, such as PDF and Pdf, or ThreeSixty and _360Photo,
 * are distinct values.
 */
namespace SyreRa.Core.Entities.Enums;

public enum SpecialFileType
{
    None,
    Audio,
    PDF,
    WordDoc,
    Video,
    Presentation,
    Spreadsheet,
    Image,
    DefaultValue,
    Pdf,
    Document,
    ThreeSixty,
    _360Photo,
    Panorama,
    NotSpecial,
    Standard
}
