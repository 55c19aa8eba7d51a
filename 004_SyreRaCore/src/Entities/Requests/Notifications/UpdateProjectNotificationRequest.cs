using SyreRa.Core.Entities.Requests.Projects;
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Requests.Notifications;

public class UpdateProjectNotificationRequest : ProjectBaseRequest
{
    public int NotificationSettingId { get; set; }

    public List<NotificationTriggerType> NotificationTriggerTypeList { get; set; }
}
