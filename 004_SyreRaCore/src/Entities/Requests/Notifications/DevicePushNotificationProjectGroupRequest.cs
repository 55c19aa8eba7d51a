/*
 * Request tying a device identifier to a project group id and a notification source type for push
 * notification settings.
 */
using SyreRa.Core.Entities.Requests;
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Requests.Notifications;

public class DevicePushNotificationProjectGroupRequest : BaseRequest
{
    public string MobileDeviceIdentifier { get; set; }

    public NotificationSourceType NotificationSourceType { get; set; }

    public int ProjectGroupId { get; set; }
}
