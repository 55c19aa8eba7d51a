/*
 * Holds one device's push notification settings: the list of trigger types, the source type,
 * project group, current user id, and the paused and hide project selector flags.
 */
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.SettingsNotification;

public class DevicePushNotificationSettingsResult
{
    public List<NotificationTriggerType> NotificationTriggerTypeList { get; set; }

    public int NotificationSettingId { get; set; }

    public NotificationSourceType NotificationSourceType { get; set; }

    public int NotificationProjectGroupId { get; set; }

    public int CurrentUserId { get; set; }

    public bool NotificationPaused { get; set; }

    public bool HideProjectSelector { get; set; }
}
