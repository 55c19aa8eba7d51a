using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Requests.Notifications;

public class UpdateProjectNotificationRequest
{
    public int NotificationSettingId { get; set; }

    public int ProjectId { get; set; }

    public List<NotificationTriggerType> NotificationTriggerTypeList { get; set; }
}
