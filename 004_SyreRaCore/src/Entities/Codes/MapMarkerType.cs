/*
 * Declares MapMarkerType, whose single member SinglePin has the value 0.
 */
namespace SyreRa.Core.Entities.Codes;

public enum MapMarkerType
{
    SinglePin
}
