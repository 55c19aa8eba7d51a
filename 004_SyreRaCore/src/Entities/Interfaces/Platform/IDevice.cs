/*
 * Exposes a device id, the current culture and size class, and main-thread dispatch. It also
 * offers actions to clear cookies, open the phone's app settings, open a URI, and vibrate, where
 * the span is optional.
 */
using System.Globalization;
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Interfaces.Platform;

/// <summary>Device services the platform supplies.</summary>
public interface IDevice
{
    string DeviceId { get; }
    void ClearCookies();
    CultureInfo GetCurrentCulture();
    DeviceSizeType GetDeviceSize();
    void InvokeOnMainThread(Action a);
    void NavigateToPhoneAppSettings();
    void OpenUri(Uri uri);
    void Vibrate(TimeSpan? vibrationSpan = null);
}
