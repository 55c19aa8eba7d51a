/*
 * The notification trigger types set for a conversation.
 */
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Chat;

public class GetConversationNotificationResponse
{
    public List<NotificationTriggerType> NotificationTriggerTypeList { get; set; }
}
