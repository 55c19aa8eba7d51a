using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Requests.Notifications;

public class DevicePushNotificationTriggerTypeRequest
{
    public int NotificationSettingId { get; set; }

    public List<NotificationTriggerType> NotificationTriggerTypeList { get; set; }
}
