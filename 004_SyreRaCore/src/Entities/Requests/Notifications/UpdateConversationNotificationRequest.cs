using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Requests.Notifications;

public class UpdateConversationNotificationRequest
{
    public int AssociationId { get; set; }

    public NotificationAssociationType AssociationTypeId { get; set; }

    public int NotificationSettingId { get; set; }

    public string NotificationTriggerTypeList { get; set; }

    public int ProjectId { get; set; }
}
