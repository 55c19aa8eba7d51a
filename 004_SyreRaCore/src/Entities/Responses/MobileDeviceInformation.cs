using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses;

public class MobileDeviceInformation
{
    public string DeviceToken { get; set; }

    public MobileDeviceType DeviceType { get; set; }

    public bool HasDeviceToken { get; set; }
}
