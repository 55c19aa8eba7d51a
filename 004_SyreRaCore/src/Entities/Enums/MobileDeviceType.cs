/*
 * Device kinds: GoogleServices at 0, Unknown at 1 and iOS at 2.
 */
namespace SyreRa.Core.Entities.Enums;

public enum MobileDeviceType
{
    GoogleServices,
    Unknown,
    iOS
}
