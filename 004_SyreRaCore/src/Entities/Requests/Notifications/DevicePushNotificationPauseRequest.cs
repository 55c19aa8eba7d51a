namespace SyreRa.Core.Entities.Requests.Notifications;

public class DevicePushNotificationPauseRequest
{
    public string MobileDeviceIdentifier { get; set; }

    public bool Paused { get; set; }
}
