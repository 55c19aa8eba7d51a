// Stand-in for SyreRa's Android platform services (001's PlatformInitializer and
// CorePlatformInitializer): the same registrations, with the phone stand-in's screen, files and
// network in place of Android's.
using System.Globalization;
using System.Security.Cryptography;
using Acr.UserDialogs;
using SyreRa.Android.Platform;
using MAUI.Core.Entities.Interfaces.BackgroundServices.TimeClock;
using SyreRa.Core.BackgroundServices.TimeClock;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.BackgroundServices.TimeClock;
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Initializers;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses;
using SyreRa.UI.Entities.Implementations.Platform;
using SyreRa.UI.Entities.Interfaces.Platform;

namespace SyreRa.Host;

public class HostPlatformInitializer : IPlatformInitializer
{
    public void InitializePlatform(IServiceCollection builder)
    {
        Phone.AddDialogs(builder);
        builder.AddSingleton<IClipboardHelper, HostClipboardHelper>();
        builder.AddSingleton<IDevice, HostDevice>();
        builder.AddSingleton<INativeHandler, HostNativeHandler>();
        builder.AddSingleton(UserDialogs.Instance);
        builder.AddSingleton<IBackButtonNotificationController, BackButtonNotificationController>();
        builder.AddSingleton<ILauncherShortcut, HostLauncherShortcut>();
        builder.AddSingleton<ISpeechRecognitionServiceBase, HostSpeechRecognitionService>();
        builder.AddSingleton<IFileDownloadService, HostFileDownloadService>();
        builder.AddSingleton<ICustomAlertHelper, HostCustomAlertHelper>();
        builder.AddSingleton<INotificationHelper, HostNotificationHelper>();
        builder.AddSingleton<ICommonJobService, CommonJobService>();
        builder.AddSingleton<IBackgroundJobService, HostBackgroundJobService>();
        builder.AddSingleton<ITimeClockQueueMessagingService, TimeClockQueueMessagingService>();
    }
}

class HostClipboardHelper : IClipboardHelper
{
    public void CopyToClipboard(string textToCopy) => Phone.Current.Show($"[clipboard] {textToCopy}");
}

class HostDevice : IDevice
{
    // ANDROID_ID: made once per phone and kept in its data folder.
    public string DeviceId
    {
        get
        {
            var path = Path.Combine(Phone.Current.DataDirectory, "android_id");
            if (!File.Exists(path)) File.WriteAllText(path, Guid.NewGuid().ToString("N")[..16]);
            return File.ReadAllText(path);
        }
    }

    public void ClearCookies() => Phone.Current.Show("[cookies cleared]");

    public CultureInfo GetCurrentCulture() => CultureInfo.CurrentCulture;

    public DeviceSizeType GetDeviceSize() => DeviceSizeType.Mobile;

    public void InvokeOnMainThread(Action a) => MainThread.BeginInvokeOnMainThread(a);

    public void NavigateToPhoneAppSettings() => AppInfo.ShowSettingsUI();

    public void OpenUri(Uri uri) => Phone.Current.Show($"[browser] {uri}");

    public void Vibrate(TimeSpan? vibrationSpan = null) => Phone.Current.Show("[vibrate]");
}

class HostNativeHandler : INativeHandler
{
    public HttpMessageHandler MessageHandler => new PhoneNetwork(new HttpClientHandler
    {
        AllowAutoRedirect = true,
        AutomaticDecompression = System.Net.DecompressionMethods.GZip | System.Net.DecompressionMethods.Deflate
    });

    /// <summary>
    /// Requests sent and not yet answered: the phone's pump waits for them.
    /// </summary>
    public static int Pending;

    /// <summary>
    /// With the phone's network off, a request fails as Android's does.
    /// </summary>
    class PhoneNetwork(HttpMessageHandler inner) : DelegatingHandler(inner)
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (Essentials.Network is { IsOn: false }) throw new HttpRequestException("Unable to resolve host: no network");
            Interlocked.Increment(ref Pending);
            try
            {
                return await base.SendAsync(request, cancellationToken);
            }
            finally
            {
                Interlocked.Decrement(ref Pending);
            }
        }
    }
}

class HostLauncherShortcut : ILauncherShortcut
{
    public Task AddShortcut(string imageUrl, string label, string linkUrl)
    {
        Phone.Current.Show($"[home screen shortcut] {label} -> {linkUrl}");
        return Task.CompletedTask;
    }
}

/// <summary>
/// The microphone: the user types what they say into a prompt on the screen.
/// </summary>
class HostSpeechRecognitionService : ISpeechRecognitionServiceBase
{
    TaskCompletionSource<string> result = new();

    public void StartRecording()
    {
        result = new TaskCompletionSource<string>();
        Phone.Current.Prompt("Speak now", "Type what you say", "OK", "Cancel").ContinueWith(t => SetResult(t.Result));
    }

    public Task<string> GetResult() => result.Task;

    public void SetResult(string text) => result.TrySetResult(text);
}

class HostCustomAlertHelper : ICustomAlertHelper
{
    public Task DisplayCustomAlertAsync(CustomAlertTextAlignType alignType, string title, string message, string confirmationButtonText = null) =>
        Phone.Current.CurrentPage.DisplayAlertAsync(title, message, confirmationButtonText ?? "OK");
}

class HostNotificationHelper : INotificationHelper
{
    public Task<PermissionStatus> RequestPermissionAsync() => Task.FromResult(PermissionStatus.Granted);

    public Task<bool> AreNotificationsPermittedAsync() => Task.FromResult(true);
}

/// <summary>
/// Firebase Cloud Messaging: on the app's first start on a phone it hands the app a push token,
/// which FcmListenerService.OnNewToken keeps as the registered device and registers with the
/// server (a refusal before sign-in is retried by the sign-in).
/// </summary>
static class HostPushTokens
{
    public static void GiveTokenOnFirstStart(IServiceProvider services)
    {
        var path = Path.Combine(Phone.Current.DataDirectory, "fcm_token");
        if (File.Exists(path)) return;
        var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
        File.WriteAllText(path, token);
        services.GetService<IPersistedDataWrapper>()?.PersistObject("RegisteredMobileDevice", new MobileDeviceInformation(token, MobileDeviceType.GoogleServices));
        _ = services.GetService<IAuthService>()?.RegisterDevice(token, MobileDeviceType.GoogleServices);
    }
}

/// <summary>
/// Android's BackgroundJobService: Start sends the queued clock-ins at once and sets the
/// 15-minute repeating alarm (a timer here) that sends them again; Stop cancels the alarm.
/// </summary>
public class HostBackgroundJobService(ICommonJobService commonJobService) : IBackgroundJobService
{
    Timer timer;

    public void Start()
    {
        _ = commonJobService.ProcessQueueMessagesAsync();
        timer ??= new Timer(_ => MainThread.BeginInvokeOnMainThread(() => Ring()),
            null, TimeSpan.FromMinutes(15), TimeSpan.FromMinutes(15));
    }

    public void Stop()
    {
        timer?.Dispose();
        timer = null;
    }

    public bool IsScheduled => timer != null;

    /// <summary>
    /// The alarm going off, as AlarmReceiver takes it: the queue is sent. The phone's "alarm"
    /// action rings it before its 15 minutes are up.
    /// </summary>
    public Task Ring() => commonJobService.ProcessQueueMessagesAsync();
}


/// <summary>
/// The shared download logic (003's BaseFileDownloadService) with the phone's parts: "opening" a
/// file shows its path on the screen, and the clipboard holds the saved file's path.
/// </summary>
class HostFileDownloadService(IHttpHelper httpHelper) : BaseFileDownloadService(httpHelper)
{
    public override void DownloadBase64AndCopyToClipboard(string data) => DownloadBytesAndCopyToClipboard(Convert.FromBase64String(data));

    public override void DownloadBytesAndCopyToClipboard(byte[] data)
    {
        var path = GetFilePath(Convert.ToHexString(SHA256.HashData(data))[..16]);
        File.WriteAllBytes(path, data);
        Phone.Current.Show($"[clipboard] {path}");
    }

    protected override void OnDownloadComplete(string fileName) => Phone.Current.Show($"[downloaded] {fileName}");

    protected override void OpenFromCache(string filePath) => Phone.Current.Show($"[opened] {filePath}");

    protected override void OnDownloadInterrupted(string fileName, string message) => Phone.Current.Show($"[download failed] {fileName} {message}");
}
