/*
 * Device registration request carrying the device identifier, MobileDevicePNSToken and device
 * type, the same inputs IAuthService.RegisterDevice takes.
 */
using SyreRa.Core.Entities.Requests;
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Requests.Notifications;

public class RegisterDeviceRequest : BaseRequest
{
    public string MobileDeviceIdentifier { get; set; }

    public string MobileDevicePNSToken { get; set; }

    public MobileDeviceType MobileDeviceType { get; set; }
}
