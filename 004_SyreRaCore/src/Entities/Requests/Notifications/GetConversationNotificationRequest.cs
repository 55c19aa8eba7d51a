/*
 * Request reading a conversation's notification setting by association id, association type and
 * notification setting id.
 */
using SyreRa.Core.Entities.Requests;
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Requests.Notifications;

public class GetConversationNotificationRequest : BaseRequest
{
    public int AssociationId { get; set; }

    public NotificationAssociationType NotificationAssociationType { get; set; }

    public int NotificationSettingId { get; set; }
}
