/*
 * Request setting the paused state of push notifications for one device identifier.
 */
using SyreRa.Core.Entities.Requests;

namespace SyreRa.Core.Entities.Requests.Notifications;

public class DevicePushNotificationPauseRequest : BaseRequest
{
    public string MobileDeviceIdentifier { get; set; }

    public bool Paused { get; set; }
}
