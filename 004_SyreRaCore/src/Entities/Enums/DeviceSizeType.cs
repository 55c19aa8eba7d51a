namespace SyreRa.Core.Entities.Enums;

/// <summary>
/// Screen size class of the device; labels pick their font size by it.
/// </summary>
public enum DeviceSizeType
{
    Small,
    Medium,
    Large,
    Mobile,
    Big,
    Tablet
}
