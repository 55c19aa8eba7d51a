namespace SyreRa.Core.Entities.Requests.Notifications;

public class GetProjectNotificationRequest
{
    public int NotificationSettingId { get; set; }

    public int ProjectId { get; set; }
}
