using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Requests.Notifications;

public class RegisterDeviceRequest
{
    public string MobileDeviceIdentifier { get; set; }

    public string MobileDevicePNSToken { get; set; }

    public MobileDeviceType MobileDeviceType { get; set; }
}
