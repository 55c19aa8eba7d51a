/*
 * Request carrying a list of trigger types for one notification setting id.
 */
using SyreRa.Core.Entities.Requests;
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Requests.Notifications;

public class DevicePushNotificationTriggerTypeRequest : BaseRequest
{
    public List<NotificationTriggerType> NotificationTriggerTypeList { get; set; }

    public int NotificationSettingId { get; set; }
}
