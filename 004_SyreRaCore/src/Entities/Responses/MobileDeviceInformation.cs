using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses;

/// <summary>
/// The device registered for push notifications: its token and kind.
/// </summary>
public class MobileDeviceInformation
{
    public MobileDeviceInformation()
    {
    }

    public MobileDeviceInformation(string deviceToken, MobileDeviceType deviceType)
    {
        DeviceToken = deviceToken;
        DeviceType = deviceType;
    }

    public string DeviceToken { get; set; }

    public MobileDeviceType DeviceType { get; set; }

    public bool HasDeviceToken => !string.IsNullOrWhiteSpace(DeviceToken);
}
