using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.SettingsNotification;

public class DevicePushNotificationSettingsResult
{
    public int NotificationSettingId { get; set; }

    public List<NotificationTriggerType> NotificationTriggerTypeList { get; set; }
}
