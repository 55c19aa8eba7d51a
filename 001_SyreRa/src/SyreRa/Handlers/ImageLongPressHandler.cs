/*
 * Listens for ImageLongPressMessage on the default weak-reference messenger and shares the image
 * it carries. Registration happens in the constructor and is undone in Dispose. Receive passes the
 * payload to HandleAsync with share callbacks. HandleAsync picks the callback by image type and
 * calls it only when the matching payload is present.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using SyreRa.Core.Entities.Messages;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.Platform;

namespace SyreRa.Handlers;

public sealed class ImageLongPressHandler : IRecipient<ImageLongPressMessage>, IDisposable
{
    private readonly IMessageDialogService _dialogs;
    private readonly IShareFileService _share;
    private readonly IFileDownloadService _download;

    public ImageLongPressHandler(IMessageDialogService dialogs, IShareFileService share, IFileDownloadService download)
    {
        _dialogs = dialogs;
        _share = share;
        _download = download;
        // The weak-reference messenger does not keep this instance alive, so the owner must hold a
        // reference for messages to keep arriving.
        WeakReferenceMessenger.Default.Register<ImageLongPressMessage>(this);
    }

    public async void Receive(ImageLongPressMessage msg)
    {
        // The callbacks pass CancellationToken.None, so a started share cannot be cancelled from
        // here.
        await HandleAsync(
            msg.Value,
            onUrl: url => _share.SharePhotoAsync(url),
            onBase64: base64 => _share.ShareBase64Async(base64, CancellationToken.None),
            onBytes: bytes => _share.ShareBytesAsync(bytes, CancellationToken.None));
    }

    private static async Task HandleAsync(
        ImageMessage msg,
        Func<string?, Task>? onUrl,
        Func<string?, Task>? onBase64,
        Func<byte[]?, Task>? onBytes)
    {
        // Image types other than Url, Base64 and Data fall through without any action.
        switch (msg.Type)
        {
            case ImageType.Url:
                if (!string.IsNullOrEmpty(msg.Url) && onUrl is not null)
                {
                    await onUrl(msg.Url);
                }
                break;

            case ImageType.Base64:
                if (!string.IsNullOrEmpty(msg.Base64) && onBase64 is not null)
                {
                    await onBase64(msg.Base64);
                }
                break;

            case ImageType.Data:
                // A null DataArray makes the comparison false, so null and empty arrays are both
                // skipped.
                if (msg.DataArray?.Length > 0 && onBytes is not null)
                {
                    await onBytes(msg.DataArray);
                }
                break;
        }
    }

    public void Dispose()
    {
        WeakReferenceMessenger.Default.Unregister<ImageLongPressMessage>(this);
    }

    private Task OnShareUrl(string? url) => _share.SharePhotoAsync(url);
    private Task OnShareBase64(string? base64) => _share.ShareBase64Async(base64, CancellationToken.None);
    private Task OnShareBytes(byte[]? bytes) => _share.ShareBytesAsync(bytes, CancellationToken.None);

    private Task OnDownloadUrl(string? url) => _download.DownloadPhotoAndOpenItAsync(url);

    private Task OnDownloadBase64(string? base64) => _download.DownloadBase64AndOpenItAsync(base64, false, null, CancellationToken.None);

    private Task OnDownloadBytes(byte[]? data) => _download.DownloadBytesAsync(data, false, null, CancellationToken.None);

    /// <summary>
    /// The clipboard call is not awaited; the wrapper returns a completed task to fit the
    /// Task-returning callback shape that HandleAsync takes.
    /// </summary>
    private Task OnCopyBase64(string? data)
    {
        _download.DownloadBase64AndCopyToClipboard(data);
        return Task.CompletedTask;
    }

    private Task OnCopyBytes(byte[]? data)
    {
        _download.DownloadBytesAndCopyToClipboard(data);
        return Task.CompletedTask;
    }

}
