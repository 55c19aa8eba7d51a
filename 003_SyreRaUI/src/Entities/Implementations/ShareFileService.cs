/*
 * Shares downloaded files, photos, base64 images and raw bytes through the platform share sheet.
 * Each path first puts the content in FileSystem.CacheDirectory, with URLs fetched through
 * IFileDownloadService and byte data written directly. It then calls ShareAsync, which makes the
 * share request on the main thread. Most failures appear as toasts on the main thread, and
 * exceptions go to the analytics service when one is registered.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System;
using CommunityToolkit.Maui.Alerts;
using SyreRa.UI.Entities.Interfaces.Platform;
using SyreRa.Core.Initializers;
using SyreRa.Core.Entities.Interfaces.Platform;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Storage;
using Microsoft.Maui.ApplicationModel;
using SyreRa.UI.Entities.Implementations.Common;

namespace SyreRa.UI.Entities.Implementations;

public class ShareFileService : IShareFileService
{
    #region LifeCycle

    private IFileDownloadService _fileDownloadService;

    public ShareFileService(IFileDownloadService fileDownloadService) => _fileDownloadService = fileDownloadService;

    #endregion LifeCycle



    #region Public Methods

    /// <summary>
    /// Shares the file.
    /// </summary>
    /// <param name="url">The URL.</param>
    /// <param name="fileName">Name of the file.</param>
    /// <param name="progress">The progress.</param>
    /// <param name="ct">The ct.</param>
    public async Task ShareFileAsync(
        string url,
        string fileName,
        IProgress<(long downloaded, long? total)> progress = null,
        CancellationToken ct = default)
    {
        using CancellationTokenSource linkedCts = CancellationTokenSource.CreateLinkedTokenSource(ct);
        // Declared outside the try so the finally block can dismiss it even when showing it
        // failed.
        var snackbar = null as CommunityToolkit.Maui.Core.ISnackbar;
        try
        {
            // The linked source goes to the snackbar helper, and its token drives the download, so
            // either it or the caller's token can cancel.
            snackbar = await SnackbarHelper.ShowCancelableAsync("Preparing the file...", linkedCts);
            // Built the same way DownloadFileToCacheAsync builds its final path, so it names the
            // file that call produced.
            string fullSavedPath = Path.Combine(FileSystem.CacheDirectory, fileName);

            FileDownloadResult result = await _fileDownloadService.DownloadFileToCacheAsync(url, fileName, progress: progress, ct: linkedCts.Token);
            if (!result.Success || string.IsNullOrEmpty(result.FilePath))
            {
                // The toast is created on the main thread; the third argument to Toast.Make is the
                // text size.
                await MainThread.InvokeOnMainThreadAsync(() =>
                    CommunityToolkit.Maui.Alerts.Toast.Make("Sharing failed.", CommunityToolkit.Maui.Core.ToastDuration.Long, 14).Show());
                return;
            }

            await ShareAsync(fullSavedPath, fileName);
        }
        catch (OperationCanceledException)
        {
            // Also reached on an HttpClient timeout, since TaskCanceledException derives from
            // OperationCanceledException.
            await MainThread.InvokeOnMainThreadAsync(() =>
                CommunityToolkit.Maui.Alerts.Toast.Make("Sharing cancelled.", CommunityToolkit.Maui.Core.ToastDuration.Long, 14).Show());
        }
        catch (Exception ex)
        {
            // catches FileDownloadService errors and surfaces them here:
            CoreInitializer.Container.GetService<IAnalyticsService>()?.LogException(ex);
            await MainThread.InvokeOnMainThreadAsync(() =>
                CommunityToolkit.Maui.Alerts.Toast.Make("Sharing failed.", CommunityToolkit.Maui.Core.ToastDuration.Long, 14).Show());
        }
        finally
        {
            await SnackbarHelper.DismissAsync(snackbar);
        }
    }

    /// <summary>
    /// Shares the photo.
    /// </summary>
    /// <param name="url">The URL.</param>
    public async Task SharePhotoAsync(string url)
    {
        // An empty URL returns without any feedback.
        if (string.IsNullOrEmpty(url)) return;

        // No token is passed, so this download can't be cancelled. A cancellation exception from
        // it, such as a timeout, propagates to the caller because this method has no catch.
        byte[] data = await _fileDownloadService.DownloadPhotoAsync(url); // <- service method

        if (data == null || data.Length == 0)
        {
            await MainThread.InvokeOnMainThreadAsync(() =>
                CommunityToolkit.Maui.Alerts.Toast.Make("Failed to download image.", CommunityToolkit.Maui.Core.ToastDuration.Long, 14).Show());

            return;
        }

        // Goes through the byte path, so the photo is shared under a timestamped .png name
        // whatever its real format.
        await ShareBytesAsync(data);
    }

    /// <summary>
    /// Share the specified base64 data.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="ct">The ct.</param>
    public async Task ShareBase64Async(string data, CancellationToken ct = default)
    {
        // Empty input returns silently, unlike ShareBytesAsync, which shows a toast.
        if (string.IsNullOrEmpty(data)) return;

        try
        {
            var result = DecodeBase64Image.Decode(data);

            // When decoding yields no value, nothing is written or shared.
            if (result.HasValue)
            {
                var (bytes, _, generatedName) = result.Value;

                if (bytes is null)
                {
                    // Routes a null payload into the catch below so the user sees the failure
                    // toast.
                    throw new Exception();
                }

                // The generated name is used as is, without the extension check
                // DownloadBase64AndOpenItAsync applies, and an existing file with that name is
                // overwritten.
                var cachePath = Path.Combine(FileSystem.CacheDirectory, generatedName);
                await File.WriteAllBytesAsync(cachePath, bytes!, ct);

                await ShareAsync(cachePath, generatedName);
            }
        }
        catch (Exception ex)
        {
            // Cancellation of ct during the write also lands here and shows the same failure
            // toast.
            await MainThread.InvokeOnMainThreadAsync(() => CommunityToolkit.Maui.Alerts.Toast.Make("Failed to share file", CommunityToolkit.Maui.Core.ToastDuration.Long, 14).Show(ct));
            CoreInitializer.Container.GetService<IAnalyticsService>()?.LogException(ex);
        }
    }

    /// <summary>
    /// Share the specified Image Bytes.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="ct">The ct.</param>
    public async Task ShareBytesAsync(byte[] data, CancellationToken ct = default)
    {
        if (data == null || data.Length == 0)
        {
            await MainThread.InvokeOnMainThreadAsync(() => CommunityToolkit.Maui.Alerts.Toast.Make("Nothing to share").Show(ct));
            return;
        }

        // One-second resolution means two calls within the same second write to the same file.
        var fileName = $"file_{DateTime.Now:yyyyMMdd_HHmmss}.png";
        var cachePath = Path.Combine(FileSystem.CacheDirectory, fileName);

        try
        {
            await File.WriteAllBytesAsync(cachePath, data, ct);

            await ShareAsync(cachePath, fileName);
        }
        catch (Exception ex)
        {
            await MainThread.InvokeOnMainThreadAsync(() => CommunityToolkit.Maui.Alerts.Toast.Make("Failed to share file", CommunityToolkit.Maui.Core.ToastDuration.Long, 14).Show(ct));
            CoreInitializer.Container.GetService<IAnalyticsService>()?.LogException(ex);
        }
    }
    #endregion Public Methods



    #region Private Methods

    /// <summary>
    /// Share the specified fullSavedPath.
    /// </summary>
    /// <param name="fullSavedPath">The fullSavedPath.</param>
    /// <param name="fileName">The fileName.</param>
    private async Task ShareAsync(string fullSavedPath, string fileName)
    {
        try
        {
            // RequestAsync runs on the main thread. Its failures are only logged, so callers such
            // as ShareFileAsync see none and show no toast.
            await MainThread.InvokeOnMainThreadAsync(async () =>
                                                            {
                                                                await Share.Default.RequestAsync(new ShareFileRequest
                                                                {
                                                                    File = new ShareFile(fullSavedPath),
                                                                    Title = string.IsNullOrEmpty(fileName) ? $"Sharing file" : $"Sharing '{fileName}' file"
                                                                });
                                                            });
        }
        catch (Exception ex)
        {
            CoreInitializer.Container.GetService<IAnalyticsService>()?.LogException(ex);
        }
    }

    #endregion Private Methods
}
