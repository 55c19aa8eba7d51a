/*
 * Declares no members, so an instance carries no data beyond its type.
 */
namespace SyreRa.Core.Entities.Responses.SettingsNotification;

public class GetProjectNotificationResponse
{
}
