/*
 * Account settings reads (accounting, branding, contact, community and a URL) and push
 * notification settings; most notification updates take the current
 * DevicePushNotificationSettingsResult and return a bool.
 */
using SyreRa.Core.Entities.Responses.Chat;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Settings;
using SyreRa.Core.Entities.Responses.SettingsNotification;
using SyreRa.Core.Entities.Responses.Projects;

namespace SyreRa.Core.Entities.Interfaces.Services;

public interface ISettingsService
{
    Task<AccountingSettings> GetAccountingSettings();
    Task<BrandingSettingsResult> GetBranding();
    Task<ContactSettings> GetContactSettings();
    /// <summary>
    /// The URL string is nullable, so callers must handle null.
    /// </summary>
    Task<string?> GetZenDeskUrl();
    Task<CommunitySettings> GetCommunitySettings();
    /// <summary>
    /// Takes a DevicePushNotificationSettingsResult of the type GetPushNotificationSettings
    /// returns, plus the association type and thread id.
    /// </summary>
    Task<GetConversationNotificationResponse> GetConversationNotification(DevicePushNotificationSettingsResult notificationSettings, NotificationAssociationType notificationAssociationType, int threadId);
    Task<DevicePushNotificationSettingsResult> GetPushNotificationSettings();
    Task<bool> ResetNotificationSettings(MobileDeviceInformation deviceInfo);
    /// <summary>
    /// Adds a project id and the enabled flag to the inputs of GetConversationNotification.
    /// </summary>
    Task<bool> UpdateConversationNotification(DevicePushNotificationSettingsResult notificationSettings, NotificationAssociationType notificationAssociationType, int threadId, int projectId, bool isNotificationEnabled);
    Task<bool> UpdateNotificationTriggerType(List<NotificationTriggerType> notificationTriggerTypeList, DevicePushNotificationSettingsResult notificationSettings);
    /// <summary>
    /// The whole ProjectGroup is passed rather than its id.
    /// </summary>
    Task<bool> UpdatePushNotificationProjectGroup(ProjectGroup projectGroup);
    /// <summary>
    /// pauseNotifications is the only input; no settings object is passed.
    /// </summary>
    Task<bool> UpdatePushNotificationSettings(bool pauseNotifications);
}
