/*
 * Contract that requests notification permission, or reports whether notifications are permitted.
 */
namespace SyreRa.Core.Entities.Interfaces.Platform;

public interface INotificationHelper
{
    Task<PermissionStatus> RequestPermissionAsync();
    Task<bool> AreNotificationsPermittedAsync();
}
