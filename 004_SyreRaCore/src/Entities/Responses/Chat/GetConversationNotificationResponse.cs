namespace SyreRa.Core.Entities.Responses.Chat;

public class GetConversationNotificationResponse
{
}
