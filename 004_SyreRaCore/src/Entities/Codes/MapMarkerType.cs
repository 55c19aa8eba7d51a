namespace SyreRa.Core.Entities.Enums;

public enum MapMarkerType
{
    SinglePin
}
