/*
 * Its only member is PushNotificationSettings, with the implicit value 0.
 */
namespace SyreRa.Core.Entities.Responses.SettingsNotification;

public enum PersistedDataKeys
{
    PushNotificationSettings
}
