/*
 * Project-scoped request setting the trigger types for one conversation, identified by association
 * id and type, under a notification setting id.
 */
using SyreRa.Core.Entities.Requests.Projects;
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Requests.Notifications;

public class UpdateConversationNotificationRequest : ProjectBaseRequest
{
    public int AssociationId { get; set; }

    public NotificationAssociationType AssociationTypeId { get; set; }


    public int NotificationSettingId { get; set; }

    public List<NotificationTriggerType> NotificationTriggerTypeList { get; set; }
}
