/*
 * Implements IDevice on Android through the application context: device id, app version, culture,
 * screen-size class, settings navigation, link opening and vibration. The culture path maps the
 * Java default locale to a .NET name and tries it. If that fails, it tries the language part
 * alone, then falls back to English. On API 26 and above the device id is cached in an instance
 * field, so it stays the same only for the life of one Device object, which
 * CorePlatformInitializer registers as a singleton.
 */
using Android.Content.PM;
using Android.Content.Res;
using Android.Webkit;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Platform;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using System.Globalization;
using System.Text;
using Console = System.Diagnostics.Debug;
using Settings = Android.Provider.Settings;
using SyreRa.Core.Entities.Extensions;

namespace SyreRa.Core.Android.Platform;

public class Device : IDevice
{
    /// <summary>
    /// An ANDROID_ID equal to this value is treated as unusable and replaced, the same way as null.
    /// </summary>
    const string DefaultValueForBrokenDeviceSerials = "9774d56d682e549c";

    private string _deviceId;

    public string DeviceId => GetDeviceId();

    public int OSType => 0;

    public string StoreUrl => "https://play.google.com/store/apps/details?id=com.syrera.htmlapp";

    static global::Android.Content.Context Context => global::Android.App.Application.Context;

    public void ClearCookies()
    {
        CookieManager.Instance.RemoveAllCookies(null);
    }

    /// <summary>
    /// Both version methods read the installed package's info: VersionCode is the integer build
    /// number and VersionName is the display string.
    /// </summary>
    public int GetCurrentAppVersionCode() => Context.PackageManager.GetPackageInfo(Context.PackageName, 0).VersionCode;

    public string GetCurrentAppVersionString() => Context.PackageManager.GetPackageInfo(Context.PackageName, 0).VersionName;

    public CultureInfo GetCurrentCulture()
    {
        var androidCulture = Java.Util.Locale.Default;
        // Java formats locales with underscores, as in "en_US", and replacing them gives "en-US".
        // For example, "in_ID" becomes "in-ID", which the map below turns into "id-ID".
        var dotNetLanguage = AndroidToDotNetLanguage(androidCulture.ToString().Replace("_", "-"));
        try
        {
            var ci = new CultureInfo(dotNetLanguage);
            return ci;
        }
        catch (CultureNotFoundException)
        {
            try
            {
                // The second attempt uses the language part obtained through PlatformCulture;
                // "gsw" is mapped to "de-CH".
                var ci = new CultureInfo(ToDotNetFallbackLanguage(new PlatformCulture(dotNetLanguage)));
                return ci;
            }
            catch (CultureNotFoundException)
            {
                //just return a hard-coded default
                return new CultureInfo("en");
            }
        }
    }

    public DeviceSizeType GetDeviceSize()
    {
        var metrics = Resources.System.DisplayMetrics;
        // Width is pixels divided by horizontal dpi: 720 px at 320 dpi is 2.25 in, which is
        // Mobile; 1080 px at 420 dpi is about 2.57 in, which is Tablet; anything above 5 in is
        // Big. WidthPixels follows the current orientation, so the result can change when the
        // device rotates.
        var widthInInches = metrics.WidthPixels / metrics.Xdpi;

        if (widthInInches <= 2.43)
            return DeviceSizeType.Mobile;

        if (widthInInches > 5)
            return DeviceSizeType.Big;

        return DeviceSizeType.Tablet;
    }

    public void InvokeOnMainThread(Action a)
    {
        MainThread.BeginInvokeOnMainThread(a);
    }

    public void NavigateToPhoneAppSettings()
    {
        var context = global::Android.App.Application.Context;

        // NewTask is required because the activity is started from the application context; the
        // start itself is posted to the main looper.
        var settingsIntent = new global::Android.Content.Intent(Settings.ActionApplicationDetailsSettings, global::Android.Net.Uri.FromParts("package", context.PackageName, null));
        settingsIntent.AddFlags(global::Android.Content.ActivityFlags.NewTask);
        using var handler = new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper);
        handler.Post(() => { context.StartActivity(settingsIntent); });
    }

    public void OpenUri(Uri uri)
    {
        // The returned task is not awaited, so the call returns before the link opens, and any
        // failure is not observed here.
        Launcher.OpenAsync(uri);
    }

    public void SetCurrentCulture(CultureInfo cultureInfo)
    {
        // Only the calling thread's culture changes; other threads keep theirs.
        Thread.CurrentThread.CurrentCulture = cultureInfo;
        Thread.CurrentThread.CurrentUICulture = cultureInfo;
    }

    /// <summary>
    /// Maps Android locale names that .NET rejects or spells differently; every other name passes
    /// through unchanged.
    /// </summary>
    private string AndroidToDotNetLanguage(string androidLanguage)
    {
        var netLanguage = androidLanguage;
        switch (androidLanguage)
        {
            case "ms-BN":   // "Malaysian (Brunei)" not supported .NET culture
            case "ms-MY":   // "Malaysian (Malaysia)" not supported .NET culture
            case "ms-SG":   // "Malaysian (Singapore)" not supported .NET culture
                netLanguage = "ms"; // closest supported
                break;
            case "in-ID":   // "Indonesian (Indonesia)" has different code in  .NET
                netLanguage = "id-ID"; // correct code for .NET
                break;
            case "gsw-CH":  // "Schwiizertüütsch (Swiss German)" not supported .NET culture
                netLanguage = "de-CH"; // closest supported
                break;
            case "zh-Hans":
                netLanguage = "zs";
                break;
            case "zh-Hant":
                netLanguage = "zh";
                break;
        }
        return netLanguage;
    }

    private string GetDeviceId()
    {
        // Below API 26, the build serial is returned directly on every call and is not cached.
        if ((int)global::Android.OS.Build.VERSION.SdkInt < 26) return global::Android.OS.Build.Serial;

        if (!_deviceId.IsBlank()) return _deviceId;

        var androidId = Settings.Secure.GetString(Context.ContentResolver, Settings.Secure.AndroidId);

        // A null or known-bad ANDROID_ID is replaced with a random 32-character GUID string, so
        // such a device gets a different id for each new Device instance.
        if (DefaultValueForBrokenDeviceSerials.Equals(androidId) || androidId == null)
        {
            androidId = Guid.NewGuid().ToString().Replace("-", string.Empty);
        }

        // The id is wrapped in fixed prefix and suffix text and cached for later calls.
        _deviceId = "coco" + androidId + "342";

        return _deviceId;
    }

    private string ToDotNetFallbackLanguage(PlatformCulture platCulture)
    {
        var netLanguage = platCulture.LanguageCode; // use the first part of the identifier (two chars, usually);

        if (platCulture.LanguageCode == "gsw")
            netLanguage = "de-CH";  // equivalent to German (Switzerland) for this app

        return netLanguage;
    }

    public void Vibrate(TimeSpan? vibrationSpan = null)
    {
        try
        {
            // A null span does nothing, and any exception from the vibration call is swallowed.
            if (!vibrationSpan.HasValue)
                return;

            Vibration.Vibrate(vibrationSpan.Value);
        }
        catch (Exception)
        {
            //Device doesn't support vibration or
            //the app is missing the required "Vibrate" permission
        }
    }
}
