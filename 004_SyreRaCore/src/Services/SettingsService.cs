/*
 * Calls the server's Settings endpoints for accounting, branding, contact, community and help-link
 * settings, and reads and updates push notification settings at device, project and conversation
 * level. Each method builds a request with _httpHelper.GetBaseRequest, fills in its own fields and
 * sends it to Settings/<Action>. Read methods return whatever SendRequest produces. Update methods
 * and ResetNotificationSettings reduce the returned OperationResult to a bool. The project and
 * conversation methods take a DevicePushNotificationSettingsResult, the type
 * GetPushNotificationSettings returns, and send only its NotificationSettingId.
 */
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests;
using SyreRa.Core.Entities.Requests.Notifications;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Settings;
using SyreRa.Core.Entities.Responses.SettingsNotification;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Chat;

namespace SyreRa.Core.Services
{
    public class SettingsService : ServiceBase, ISettingsService
    {
        /// <summary>
        /// Routes every call in this class under Settings/ instead of the ServiceBase default.
        /// </summary>
        protected override string ControllerName => "Settings";

        private readonly IAnalyticsService _analyticsService;
        /// <summary>
        /// Supplies the DeviceId sent as MobileDeviceIdentifier by the device-scoped calls:
        /// branding, push settings, reset, project group and pause.
        /// </summary>
        private readonly IDevice _device;
        private readonly IHttpHelper _httpHelper;

        public SettingsService(IAnalyticsService analyticsService, IDevice device, IHttpHelper httpHelper)
        {
            _analyticsService = analyticsService;
            _device = device;
            _httpHelper = httpHelper;
        }

        public async Task<AccountingSettings> GetAccountingSettings()
        {
            var request = _httpHelper.GetBaseRequest<BaseRequest>();

            return await _httpHelper.SendRequest<AccountingSettings, BaseRequest>(request, ControllerName + "/GetAccountingSettings");
        }

        public async Task<BrandingSettingsResult> GetBranding()
        {
            // Reuses the project-group request type but fills in only the device identifier, so
            // branding is requested for this device.
            var request = _httpHelper.GetBaseRequest<DevicePushNotificationProjectGroupRequest>();
            request.MobileDeviceIdentifier = _device.DeviceId;

            return await _httpHelper.SendRequest<BrandingSettingsResult, DevicePushNotificationProjectGroupRequest>(request, ControllerName + "/GetContractorBrandingInfoForUser");
        }

        public async Task<ContactSettings> GetContactSettings()
        {
            var request = _httpHelper.GetBaseRequest<BaseRequest>();

            return await _httpHelper.SendRequest<ContactSettings, BaseRequest>(request, ControllerName + "/GetContactSettings");
        }
        /// <summary>
        /// The result is nullable because the string is passed straight from SendRequest, and this
        /// method adds no check of its own.
        /// </summary>
        public async Task<string?> GetZenDeskUrl()
        {
            var request = _httpHelper.GetBaseRequest<BaseRequest>();

            return await _httpHelper.SendRequest<string, BaseRequest>(request, ControllerName + "/GetZenDeskUrl");
        }

        public async Task<CommunitySettings> GetCommunitySettings()
        {
            var request = _httpHelper.GetBaseRequest<BaseRequest>();

            return await _httpHelper.SendRequest<CommunitySettings, BaseRequest>(request, ControllerName + "/GetCommunitySettings");
        }

        public async Task<GetConversationNotificationResponse> GetConversationNotification(DevicePushNotificationSettingsResult notificationSettings, NotificationAssociationType notificationAssociationType, int threadId)
        {
            // threadId is sent as AssociationId alongside the association type. Only
            // NotificationSettingId is taken from notificationSettings.
            var request = _httpHelper.GetBaseRequest<GetConversationNotificationRequest>();
            request.AssociationId = threadId;
            request.NotificationAssociationType = notificationAssociationType;
            request.NotificationSettingId = notificationSettings.NotificationSettingId;

            return await _httpHelper.SendRequest<GetConversationNotificationResponse, GetConversationNotificationRequest>(request, ControllerName + "/GetConversationPushNotificationSettings");
        }

        public async Task<GetProjectNotificationResponse> GetProjectNotification(DevicePushNotificationSettingsResult notificationSettings, int projectId)
        {
            var request = _httpHelper.GetBaseRequest<GetProjectNotificationRequest>();
            request.NotificationSettingId = notificationSettings.NotificationSettingId;
            request.ProjectId = projectId;

            return await _httpHelper.SendRequest<GetProjectNotificationResponse, GetProjectNotificationRequest>(request, ControllerName + "/GetProjectPushNotificationSettings");
        }

        public async Task<DevicePushNotificationSettingsResult> GetPushNotificationSettings()
        {
            var request = _httpHelper.GetBaseRequest<DevicePushNotificationSettingsRequest>();
            request.MobileDeviceIdentifier = _device.DeviceId;

            return await _httpHelper.SendRequest<DevicePushNotificationSettingsResult, DevicePushNotificationSettingsRequest>(request, ControllerName + "/GetDevicePushNotificationSettings");
        }

        public async Task<bool> ResetNotificationSettings(MobileDeviceInformation deviceInfo)
        {
            // The literal debug token returns true at once and contacts no server. Any other token
            // is sent with the device id and device type to the route that clears custom push
            // settings.
            if (deviceInfo.DeviceToken == "DebugDeviceToken")
                return true;

            var request = _httpHelper.GetBaseRequest<RegisterDeviceRequest>();
            request.MobileDeviceIdentifier = _device.DeviceId;
            request.MobileDevicePNSToken = deviceInfo.DeviceToken;
            request.MobileDeviceType = deviceInfo.DeviceType;

            var result = await _httpHelper.SendRequest<OperationResult, RegisterDeviceRequest>(request, ControllerName + "/ClearCustomPushNotificationSettings");

            // Success requires both that ValidationError is false and that the IsEmpty extension
            // reports ValidationErrorList as empty. Every update method below applies the same
            // test.
            return !result.ValidationError && result.ValidationErrorList.IsEmpty();
        }

        public async Task<bool> UpdateConversationNotification(DevicePushNotificationSettingsResult notificationSettings, NotificationAssociationType notificationAssociationType, int threadId, int projectId, bool isNotificationEnabled)
        {
            var request = _httpHelper.GetBaseRequest<UpdateConversationNotificationRequest>();
            request.AssociationId = threadId;
            request.AssociationTypeId = notificationAssociationType;
            request.NotificationSettingId = notificationSettings.NotificationSettingId;
            // The flag maps to a one-item trigger list: true sends [All] and false sends [None],
            // so this method cannot select individual triggers.
            request.NotificationTriggerTypeList = isNotificationEnabled ? new() { NotificationTriggerType.All } : new() { NotificationTriggerType.None };
            request.ProjectId = projectId;

            var result = await _httpHelper.SendRequest<OperationResult, UpdateConversationNotificationRequest>(request, ControllerName + "/UpdateConversationPushNotificationCustomSettings");

            return !result.ValidationError && result.ValidationErrorList.IsEmpty();
        }

        public async Task<bool> UpdateNotificationTriggerType(List<NotificationTriggerType> notificationTriggerTypeList, DevicePushNotificationSettingsResult notificationSettings)
        {
            // If the IsNull extension reports notificationSettings as null, the method returns
            // false before any request is built.
            if (notificationSettings.IsNull())
                return false;

            var request = _httpHelper.GetBaseRequest<DevicePushNotificationTriggerTypeRequest>();
            request.NotificationSettingId = notificationSettings.NotificationSettingId;
            // The caller's list is passed through unchanged, so its contents and order are exactly
            // what the server receives.
            request.NotificationTriggerTypeList = notificationTriggerTypeList;
            var result = await _httpHelper.SendRequest<OperationResult, DevicePushNotificationTriggerTypeRequest>(request, ControllerName + "/UpdateDevicePushNotificationTriggerType");

            return !result.ValidationError && result.ValidationErrorList.IsEmpty();
        }

        public async Task<bool> UpdateProjectNotification(DevicePushNotificationSettingsResult notificationSettings, int projectId, List<NotificationTriggerType> notificationTriggerTypeList)
        {
            var request = _httpHelper.GetBaseRequest<UpdateProjectNotificationRequest>();
            // Unlike the conversation update, the trigger list here comes from the caller, so any
            // combination of trigger types can be sent.
            request.NotificationSettingId = notificationSettings.NotificationSettingId;
            request.ProjectId = projectId;
            request.NotificationTriggerTypeList = notificationTriggerTypeList;
            var result = await _httpHelper.SendRequest<OperationResult, UpdateProjectNotificationRequest>(request, ControllerName + "/UpdateProjectPushNotificationCustomSettings");

            return !result.ValidationError && result.ValidationErrorList.IsEmpty();
        }

        public async Task<bool> UpdatePushNotificationProjectGroup(ProjectGroup projectGroup)
        {
            var request = _httpHelper.GetBaseRequest<DevicePushNotificationProjectGroupRequest>();
            request.MobileDeviceIdentifier = _device.DeviceId;
            // The source type comes from the group's ToNotificationSourceType extension, and the
            // group id comes from ContractorProjectGroupId.
            request.NotificationSourceType = projectGroup.ToNotificationSourceType();
            request.ProjectGroupId = projectGroup.ContractorProjectGroupId;

            var result = await _httpHelper.SendRequest<OperationResult, DevicePushNotificationProjectGroupRequest>(request, ControllerName + "/UpdateDevicePushDefaultProjectSetting");

            return !result.ValidationError && result.ValidationErrorList.IsEmpty();
        }

        public async Task<bool> UpdatePushNotificationSettings(bool pauseNotifications)
        {
            var request = _httpHelper.GetBaseRequest<DevicePushNotificationPauseRequest>();
            request.MobileDeviceIdentifier = _device.DeviceId;
            // Passing true sends Paused=true for this device, and passing false sends
            // Paused=false. The bool result uses the same validation test as the other updates.
            request.Paused = pauseNotifications;

            var result = await _httpHelper.SendRequest<OperationResult, DevicePushNotificationPauseRequest>(request, ControllerName + "/UpdateDevicePushNotificationPause");

            return !result.ValidationError && result.ValidationErrorList.IsEmpty();
        }
    }
}
