/*
 * Project-scoped request that adds a notification setting id to ProjectBaseRequest.
 */
using SyreRa.Core.Entities.Requests.Projects;

namespace SyreRa.Core.Entities.Requests.Notifications;

public class GetProjectNotificationRequest : ProjectBaseRequest
{
    public int NotificationSettingId { get; set; }
}
