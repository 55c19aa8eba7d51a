/*
 * Project-scoped request carrying trigger types for one notification setting id.
 */
using SyreRa.Core.Entities.Requests.Projects;
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Requests.Notifications;

public class UpdateProjectNotificationRequest : ProjectBaseRequest
{
    public List<NotificationTriggerType> NotificationTriggerTypeList { get; set; }

    public int NotificationSettingId { get; set; }
}
