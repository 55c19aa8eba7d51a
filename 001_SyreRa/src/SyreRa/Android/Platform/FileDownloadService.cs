/*
 * Adapts the shared download flow to Android. Byte data is written to a file, and FileProvider
 * turns that file into a content URI that can go on the clipboard or be opened by another app.
 * Toasts report when a download completes or is interrupted. StartFileDownloadAsync hands the
 * download to the system DownloadManager, asking for storage permission first on older releases.
 */
using Android.App;
using Android.Webkit;
using Android.Content;
using Android.Widget;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.UI.Entities.Implementations.Platform;
using SyreRa.UI.Entities.Interfaces.Platform;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel;

namespace SyreRa.Android.Platform
{
    /// <summary>
    /// The shared download logic (BaseFileDownloadService) with Android's parts: files open in
    /// the app that takes their type, through the package's FileProvider.
    /// </summary>
    public class FileDownloadService : BaseFileDownloadService
    {
        public FileDownloadService(IHttpHelper httpHelper) : base(httpHelper)
        {
        }

        public override void DownloadBase64AndCopyToClipboard(string data) => DownloadBytesAndCopyToClipboard(Convert.FromBase64String(data));

        public override void DownloadBytesAndCopyToClipboard(byte[] data)
        {
            // The tick count makes each clipboard file name unique per call, so earlier copies are
            // not overwritten.
            var path = GetFilePath($"clipboard_{DateTime.Now.Ticks}");
            File.WriteAllBytes(path, data);
            // The authority string must match a FileProvider registered for this package, or
            // GetUriForFile throws.
            var uri = AndroidX.Core.Content.FileProvider.GetUriForFile(MainActivity.Instance, MainActivity.Instance.PackageName + ".fileprovider", new Java.IO.File(path));
            var clipboard = (ClipboardManager)MainActivity.Instance.GetSystemService(Context.ClipboardService);
            // A content URI is placed on the clipboard rather than the bytes, so pasting apps read
            // the file through the provider.
            clipboard.PrimaryClip = ClipData.NewUri(MainActivity.Instance.ContentResolver, "image", uri);
        }

        protected override void OnDownloadComplete(string fileName) => ShowToast($"{fileName} downloaded");

        protected override void OpenFromCache(string filePath)
        {
            var uri = AndroidX.Core.Content.FileProvider.GetUriForFile(MainActivity.Instance, MainActivity.Instance.PackageName + ".fileprovider", new Java.IO.File(filePath));
            var mimeType = MimeTypeMap.Singleton.GetMimeTypeFromExtension(MimeTypeMap.GetFileExtensionFromUrl(filePath)) ?? "*/*";
            // GrantReadUriPermission lets the receiving app read the provider URI; NewTask allows
            // starting the activity from a non-activity context.
            var intent = new Intent(Intent.ActionView).SetDataAndType(uri, mimeType).AddFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.NewTask);
            MainActivity.Instance.StartActivity(Intent.CreateChooser(intent, null));
        }

        protected override void OnDownloadInterrupted(string fileName, string message) => ShowToast(message);

        /// <summary>
        /// Toasts are posted to the UI thread because the download callbacks may run on another
        /// thread.
        /// </summary>
        static void ShowToast(string message) =>
            MainActivity.Instance.RunOnUiThread(() => Toast.MakeText(MainActivity.Instance, message, ToastLength.Long).Show());

        public async Task StartFileDownloadAsync(string url, string fileName, string mimeType = "", bool isFromWebView = false)
        {
            // Runtime storage-write permission is checked only on API 23 through 28; on 28 the
            // check runs, on 29 or later it is skipped.
            if (OperatingSystem.IsAndroidVersionAtLeast(23) && !OperatingSystem.IsAndroidVersionAtLeast(29))
            {
                var status = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
                if (status != PermissionStatus.Granted)
                {
                    status = await Permissions.RequestAsync<Permissions.StorageWrite>();
                    if (status != PermissionStatus.Granted)
                    {
                        var device = Core.Initializers.CoreInitializer.Container.GetService<Core.Entities.Interfaces.Platform.IDevice>();
                        // After a refused request, the user is sent to the app's settings page and
                        // nothing is queued.
                        device.NavigateToPhoneAppSettings();
                        return;
                    }
                }
            }

            try
            {
                var request = new DownloadManager.Request(global::Android.Net.Uri.Parse(url));
                request.SetDescription(url);
                request.SetVisibleInDownloadsUi(true);
                request.SetDestinationInExternalPublicDir(global::Android.OS.Environment.DirectoryDownloads, fileName);
                request.AllowScanningByMediaScanner();
                request.SetNotificationVisibility(DownloadVisibility.VisibleNotifyCompleted);

                if (isFromWebView)
                {
                    // DownloadManager makes its own HTTP request, so the WebView's cookies for
                    // this URL are copied to keep the same session.
                    var cookie = CookieManager.Instance.GetCookie(url);
                    if (!mimeType.IsBlank())
                    {
                        request.SetMimeType(mimeType);
                    }
                    request.AddRequestHeader("Cookie", cookie);
                }

                var downloadManager = MainActivity.Instance.GetSystemService(global::Android.Content.Context.DownloadService) as DownloadManager;
                // Enqueue only queues the download; the system service fetches the file and shows
                // the completion notification.
                downloadManager.Enqueue(request);
                await Task.CompletedTask;
            }
            catch (Exception)
            {
            }
        }
    }
}
