/*
 * Backs a page that shows one video attachment and lets the user share it, download and open it,
 * or close the page. The constructor stores the two services and the attachment, then either
 * copies the attachment's URL, name and description into the bound properties or, when opened from
 * a web view, buffers the file into the app cache and points VideoUrl at the local copy.
 * IsDownloading and NotificationMessage raise change notifications; the three plain
 * auto-properties do not, so VideoUrl is announced explicitly after buffering.
 */
using Acr.UserDialogs;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Platform;
using SyreRa.Core.Initializers;
using MvvmHelpers;
using System.Windows.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Storage;

namespace SyreRa.UI.Entities.PageModels.DeadEnds
{
    public class VideoDisplayPageViewModel : ObservableObject
    {
        #region Variables
        readonly IShareFileService _shareFileService;
        readonly IFileDownloadService _fileDownloadService;
        readonly FileAttachment _fileAttachment;
        private bool _isDownloading;
        private string _notificationMessage;
        #endregion

        #region Public Properties
        public string VideoUrl { get; set; }
        public string Filename { get; set; }
        public string Description { get; set; }


        public ICommand CloseCommand { get; }
        public ICommand ShareFile { get; }
        public ICommand DownloadFile { get; }

        public bool IsDownloading
        {
            get => _isDownloading;
            set => SetProperty(ref _isDownloading, value);
        }

        public string NotificationMessage
        {
            get => _notificationMessage;
            set => SetProperty(ref _notificationMessage, value);
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Leaves the services, the attachment and all three commands null.
        /// </summary>
        public VideoDisplayPageViewModel() { }

        public VideoDisplayPageViewModel(IShareFileService shareFileService,
            IFileDownloadService fileDownloadService,
            FileAttachment fileAttachment,
            bool navigatedFromWebView = false)
        {
            _shareFileService = shareFileService;
            _fileDownloadService = fileDownloadService;
            _fileAttachment = fileAttachment;

            // LoadVideoAsync is not awaited, so construction returns while buffering continues; on
            // this path Filename and Description stay unset.
            if (navigatedFromWebView)
                LoadVideoAsync();
            else
            {
                VideoUrl = fileAttachment.FileAttachmentUrl;
                Filename = fileAttachment.FileAttachmentName;
                Description = fileAttachment.Description;
            }

            // The flag is captured so closing mirrors how the page was opened: a pushed page is
            // popped, a modal one is popped modally.
            CloseCommand = BaseCommand.FromTask(() => CloseActionAsync(navigatedFromWebView));
            ShareFile = BaseCommand.FromTask(ShareFileAsync);
            DownloadFile = BaseCommand.FromTask(DownloadFileAsync);
        }
        #endregion
        #region Private Methods
        private async Task CloseActionAsync(bool navigatedFromWebView)
        {
            // If no navigation helper is registered or it has no current page, closing silently
            // does nothing.
            var nav = CoreInitializer.Container.GetService<INavigationHelper>()?.CurrentPage?.Navigation;
            if (nav == null) return;
            if (navigatedFromWebView)
                await nav.PopAsync();
            else
                await nav.PopModalAsync();
        }

        async Task ShareFileAsync()
        {
            // Runs the service call on a thread-pool thread; the command finishes only when the
            // share call completes.
            await Task.Run(async () =>
            {
                await _shareFileService.ShareFileAsync(_fileAttachment.FileAttachmentUrl, _fileAttachment.FileAttachmentName);
            });
        }

        async Task DownloadFileAsync()
        {
            await Task.Run(async () =>
            {
                await _fileDownloadService.DownloadFileAndOpenItAsync(_fileAttachment.FileAttachmentUrl, _fileAttachment.FileAttachmentName);
            });
        }

        async Task LoadVideoAsync()
        {
            try
            {
                NotificationMessage = "Buffering the video...";
                IsDownloading = true;

                long? totalBytes = null;
                double downloadProgress = 0;

                // Example: 2,500,000 of 10,000,000 bytes gives 0.25 and "Buffering the video...
                // 25%"; an unknown or zero total shows the plain message instead.
                var progress = new Progress<(long bytesRead, long? totalBytes)>(p =>
                {
                    totalBytes = p.totalBytes;
                    downloadProgress = p.totalBytes is > 0
                        ? (double)p.bytesRead / p.totalBytes.Value
                        : 0;

                    NotificationMessage = totalBytes is > 0
                        ? $"Buffering the video... {(int)(downloadProgress * 100)}%"
                        : "Buffering the video...";
                });

                var fileDownloadResult = await _fileDownloadService
                    .DownloadFileToCacheAsync(
                        _fileAttachment.FileAttachmentUrl,
                        _fileAttachment.FileAttachmentName,
                        progress: progress
                    );

                // A failed result or an empty path is turned into an exception carrying the
                // service's error, handled by the catch below.
                if (!fileDownloadResult.Success || string.IsNullOrEmpty(fileDownloadResult.FilePath))
                    throw new Exception(fileDownloadResult.Error);

                // Rebuilds the path from the cache directory and attachment name rather than using
                // the returned FilePath.
                VideoUrl = Path.Combine(FileSystem.CacheDirectory, _fileAttachment.FileAttachmentName);
                OnPropertyChanged(nameof(VideoUrl));
            }
            catch (Exception)
            {
                // Raises the notification even on failure, so the view rereads VideoUrl, which is
                // still unset on this path.
                OnPropertyChanged(nameof(VideoUrl));
            }
            finally
            {
                // Clears the busy flag whether buffering succeeded or failed.
                IsDownloading = false;
            }
        }

        #endregion
    }
}
