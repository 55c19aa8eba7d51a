using System.Collections.Generic;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.SettingsNotification;

namespace SyreRa.UI.Entities.DataTransfer.Settings;

/// <summary>
/// Notification settings and trigger types passed to the types settings page.
/// </summary>
public class TypesSettingsDataTransfer
{
	public DevicePushNotificationSettingsResult NotificationSettings { get; set; }

	public List<NotificationTriggerType> NotificationTriggerTypeList { get; set; }
    
	/// <summary>
	///     Used to determine user type - if its a PM or GC
	/// </summary>
	public UserType UserType { get; set; }
}
