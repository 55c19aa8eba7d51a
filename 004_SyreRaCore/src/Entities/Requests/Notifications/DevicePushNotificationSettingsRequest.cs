namespace SyreRa.Core.Entities.Requests.Notifications;

public class DevicePushNotificationSettingsRequest
{
    public string MobileDeviceIdentifier { get; set; }
}
