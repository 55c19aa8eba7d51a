using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.SettingsNotification;

public class DevicePushNotificationSettingsResult
{
    public List<NotificationTriggerType> NotificationTriggerTypeList { get; set; }

    public int NotificationSettingId { get; set; }
}
