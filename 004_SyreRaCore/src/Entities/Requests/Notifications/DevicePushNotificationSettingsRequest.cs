/*
 * Request for one device's push notification settings, keyed by the device identifier.
 */
using SyreRa.Core.Entities.Requests;

namespace SyreRa.Core.Entities.Requests.Notifications;

public class DevicePushNotificationSettingsRequest : BaseRequest
{
    public string MobileDeviceIdentifier { get; set; }
}
