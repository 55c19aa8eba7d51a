/*
 * Keeps one list of attachments and three bindable display collections in step: files, photos, and
 * both together. It also routes the user's actions on them. SetupFileAndPhotoDisplayList seeds
 * _mediaAttachments and the collections from a given list. Uploads then add to that list through a
 * callback handed to the uploader page, and removals take items out of it. After each add or
 * remove, the affected collections are rebuilt and the whole list is passed to the overridable
 * UpdateMediaAttachments. Selecting an item opens a 360 viewer, shows an offline message, or hands
 * the file and its position to the base class's interaction handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.DeadEnds;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.Extensions.Shared;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Shared;
using SyreRa.UI.Entities.Interfaces.MainTabs.Shared;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.PageModels.Base;
using FFImageLoading;
using FFImageLoading.Cache;
using MvvmHelpers;

namespace SyreRa.UI.Entities.PageModels.Shared;

public class MediaAttachmentsHandlerViewModel : NavigatingViewModel, IMediaAttachmentsHandlerViewModel, INavigatingViewModel
{
    private ObservableRangeCollection<DefaultMediaAttachmentDisplayModel> _fileAttachmentDisplayList;
    private ObservableRangeCollection<DefaultMediaAttachmentDisplayModel> _photoAttachmentDisplayList;
    private ObservableRangeCollection<DefaultMediaAttachmentDisplayModel> _fileAndPhotoAttachmentDisplayList;
    private readonly IShareFileService _shareFileService;
    private readonly IFileDownloadService _fileDownloadService;
    /// <summary>
    /// Source list behind the display collections: SetupFileAndPhotoDisplayList replaces it, while
    /// uploads and removals change it in place. It starts empty, so adding or removing works even
    /// before any setup call.
    /// </summary>
    private List<FileAttachment> _mediaAttachments;

    public MediaAttachmentsHandlerViewModel(IFileDownloadService fileDownloadService, IShareFileService shareFileService, IAnalyticsService analyticsService, IMessageDialogService dialogService, IUserDataHelper userDataHelper, INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _shareFileService = shareFileService;
        _fileDownloadService = fileDownloadService;
        _mediaAttachments = new List<FileAttachment>();
        FileAttachmentDisplayList = new ObservableRangeCollection<DefaultMediaAttachmentDisplayModel>();
        PhotoAttachmentDisplayList = new ObservableRangeCollection<DefaultMediaAttachmentDisplayModel>();
        HandleMediaAttachmentSelected = BaseCommand.FromTask<DefaultMediaAttachmentDisplayModel>(async mediaDisplayModel => await HandleMediaAttachmentSelectedAsync(mediaDisplayModel));
        RemoveMedia = BaseCommand.FromTask<DefaultMediaAttachmentDisplayModel>(async fileToRemove => await RemoveMediaAsync(fileToRemove));
        // The two navigation commands differ only in the media type, which later decides which
        // display collection the upload callback rebuilds.
        NavigateToFileUploaderPage = BaseCommand.FromTask(async () => await NavigateToMediaUploadPageAsync(MediaType.File));
        NavigateToPhotoUploaderPage = BaseCommand.FromTask(async () => await NavigateToMediaUploadPageAsync(MediaType.Photo));
        AttachFiles = BaseCommand.FromTask(async () => await AttachFilesAsync());
    }

    public ObservableRangeCollection<DefaultMediaAttachmentDisplayModel> FileAttachmentDisplayList
    {
        get => _fileAttachmentDisplayList;
        // The collections are replaced rather than refilled throughout this class; SetProperty
        // raises the change notification so bound views switch to the new instance.
        private set => SetProperty(ref _fileAttachmentDisplayList, value);
    }

    public ObservableRangeCollection<DefaultMediaAttachmentDisplayModel> PhotoAttachmentDisplayList
    {
        get => _photoAttachmentDisplayList;
        private set => SetProperty(ref _photoAttachmentDisplayList, value);
    }

    public ObservableRangeCollection<DefaultMediaAttachmentDisplayModel> FileAndPhotoAttachmentDisplayList
    {
        get => _fileAndPhotoAttachmentDisplayList;
        private set => SetProperty(ref _fileAndPhotoAttachmentDisplayList, value);
    }

    public ICommand HandleMediaAttachmentSelected { get; set; }

    public ICommand RemoveMedia { get; }

    public ICommand NavigateToFileUploaderPage { get; }

    public ICommand NavigateToPhotoUploaderPage { get; }

    public ICommand AttachFiles { get; }

    protected override Task ClearModelData()
    {
        // Empties the existing file and photo instances in place, so bound views see the items
        // vanish without any property change.
        FileAttachmentDisplayList.Clear();
        PhotoAttachmentDisplayList.Clear();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Hook applied just before navigation to the uploader; the returned object is the one actually
    /// sent, so an override may change or replace it. The default returns it unchanged.
    /// </summary>
    protected virtual MediaUploaderDataTransfer SetDataTransferPropertiesForFileUploads(MediaUploaderDataTransfer dataTransfer) => dataTransfer;

    /// <summary>
    /// Receives the whole current attachment list after each upload or removal; the default does
    /// nothing.
    /// </summary>
    protected virtual Task UpdateMediaAttachments(List<FileAttachment> updatedFiles) => Task.CompletedTask;

    public void SetupFileAndPhotoDisplayList(List<FileAttachment> fileAttachments, bool preLoadMedia = false,
        bool setVisibilityAsSecondaryText = false)
    {
        // A null list resets only the file and photo collections; _mediaAttachments and the
        // combined collection keep their previous contents.
        if (fileAttachments == null)
        {
            FileAttachmentDisplayList = new ObservableRangeCollection<DefaultMediaAttachmentDisplayModel>();
            PhotoAttachmentDisplayList = new ObservableRangeCollection<DefaultMediaAttachmentDisplayModel>();
        }
        else
        {
            // Newest first by UploadDate; this order carries into all three collections and into
            // _mediaAttachments.
            fileAttachments = fileAttachments.OrderByDescending(x => x.UploadDate).ToList();

            // External users only keep items marked IsViewableByClients, and this filter runs
            // before the split, so hidden items reach no collection. For example, 3 attachments
            // with one not client-viewable leave 2.
            if (UserInfo?.CoConUserType == UserType.External)
                fileAttachments = fileAttachments.Where(x => x.IsViewableByClients).ToList();

            // Every remaining attachment lands in exactly one of these two lists, decided by
            // IsPhoto.
            var allFiles = fileAttachments.Where(x => !x.IsPhoto).ToList();
            var allPhotos = fileAttachments.Where(x => x.IsPhoto).ToList();
            var fileAndPhotoDisplayModels = new List<DefaultMediaAttachmentDisplayModel>();
            var fileDisplayModels = new List<DefaultMediaAttachmentDisplayModel>();
            var photoDisplayModels = new List<DefaultMediaAttachmentDisplayModel>();

            //FileAndPhotoAttachmentDisplayList
            if (fileAttachments.Any())
                fileAndPhotoDisplayModels = fileAttachments.Select(x => x.GetMediaAttachmentDisplayModel(false,
                    setVisibilityAsSecondaryText ? GetFileVisibilityText(x) : null)).ToList();

            //FileAttachmentDisplayList
            if (allFiles.Any())
                fileDisplayModels = allFiles.Select(x => x.GetMediaAttachmentDisplayModel(false,
                    setVisibilityAsSecondaryText ? GetFileVisibilityText(x) : null)).ToList();

            //PhotoAttachmentDisplayList
            if (allPhotos.Any())
                photoDisplayModels = allPhotos.Select(photo => photo.GetMediaAttachmentDisplayModel(false,
                    setVisibilityAsSecondaryText ? GetFileVisibilityText(photo) : null)).ToList();

            // These display models are built with false as the first argument, and with visibility
            // text only when setVisibilityAsSecondaryText is set.
            FileAttachmentDisplayList = new ObservableRangeCollection<DefaultMediaAttachmentDisplayModel>(fileDisplayModels);
            PhotoAttachmentDisplayList = new ObservableRangeCollection<DefaultMediaAttachmentDisplayModel>(photoDisplayModels);
            FileAndPhotoAttachmentDisplayList = new ObservableRangeCollection<DefaultMediaAttachmentDisplayModel>(fileAndPhotoDisplayModels);

            // Stores the sorted and filtered list, so later uploads and removals work on exactly
            // what the user was shown.
            _mediaAttachments = fileAttachments;

            // Preloading covers photos only, and only when preLoadMedia is true and no banner is
            // shown.
            if (ShouldShowBanner || !preLoadMedia)
                return;
            DownloadAttachmentsToDisk(allPhotos);
        }
    }

    private async Task AttachFilesAsync()
    {
        try
        {
            // The flag stays true while the action sheet is open and is cleared once it returns.
            BlockExecutingAppearingCommand = true;
            const string titleTranslation = "Attach";
            const string attachFilesTranslation = "Files";
            const string attachPhotosTranslation = "Photos";
            var result = await DisplayActionSheet(titleTranslation,
                new string[] { attachFilesTranslation, attachPhotosTranslation });
            BlockExecutingAppearingCommand = false;
            // The result is compared with the same literals passed as options; any other result,
            // such as a dismissal, does nothing.
            if (result == attachFilesTranslation)
                await NavigateToMediaUploadPageAsync(MediaType.File);
            else if (result == attachPhotosTranslation)
                await NavigateToMediaUploadPageAsync(MediaType.Photo);
        }
        catch (Exception e)
        {
            LogException(e);
        }
    }

    /// <summary>
    /// Both flags set gives ClientsAndTradePartners, clients only gives Clients, trade partners
    /// only gives TradePartners, and neither gives TeamOnly.
    /// </summary>
    private string GetFileVisibilityText(FileAttachment fileAttachment)
    {
        if (fileAttachment.IsViewableByClients && fileAttachment.IsViewableByTradePartners)
            return GetTranslation("ClientsAndTradePartners");
        if (fileAttachment.IsViewableByClients)
            return GetTranslation("Clients");
        return fileAttachment.IsViewableByTradePartners ? GetTranslation("TradePartners") : GetTranslation("TeamOnly");
    }

    protected virtual async Task NavigateToMediaUploadPageAsync(MediaType mediaTypeToUpload)
    {
        // The callback captures mediaTypeToUpload, so the rebuild after upload knows which
        // collection to refresh.
        var dataTransfer = new MediaUploaderDataTransfer
        {
            FilesUploadSuccessfullCallback = async u => await AddNewlyUploadedMediaAttachments(u, mediaTypeToUpload),
            SelectedMediaType = mediaTypeToUpload
        };
        // Runs after the callback and type are set, so an override sees and may change both.
        dataTransfer = SetDataTransferPropertiesForFileUploads(dataTransfer);
        await NavigationHelper.NavigateAsync<IMediaUploaderPageViewModel>(Navigation, dataTransfer);
    }

    private async Task AddNewlyUploadedMediaAttachments(List<FileAttachment> newlyUploadedFiles,
        MediaType mediaType)
    {
        // New items are appended at the end, after the existing date-sorted ones; the hook is
        // awaited before any collection is rebuilt.
        _mediaAttachments.AddRange(newlyUploadedFiles);
        await UpdateMediaAttachments(_mediaAttachments);
        // The collection for the uploaded media type is rebuilt, and the combined one with it.
        FileAndPhotoAttachmentDisplayList = new ObservableRangeCollection<DefaultMediaAttachmentDisplayModel>(_mediaAttachments
            .Select(file => file.GetMediaAttachmentDisplayModel(file.FileAttachmentGuid != Guid.Empty)));
        // Here the first argument is true for attachments with a non-empty FileAttachmentGuid, and
        // no visibility text is added. After a photo upload, for example, the combined and photo
        // collections are rebuilt while the file collection stays as it was.
        if (mediaType == MediaType.File)
            FileAttachmentDisplayList = new ObservableRangeCollection<DefaultMediaAttachmentDisplayModel>(_mediaAttachments.Where(file => !file.IsPhoto)
                .Select(file => file.GetMediaAttachmentDisplayModel(file.FileAttachmentGuid != Guid.Empty)));
        else
            PhotoAttachmentDisplayList = new ObservableRangeCollection<DefaultMediaAttachmentDisplayModel>(_mediaAttachments.Where(file => file.IsPhoto)
                .Select(file => file.GetMediaAttachmentDisplayModel(file.FileAttachmentGuid != Guid.Empty)));
        await Task.CompletedTask;
    }

    private async Task RemoveMediaAsync(DefaultMediaAttachmentDisplayModel fileToBeDeleted)
    {
        // Matches the display model's NewlyUploadedMediaGuid against FileAttachmentGuid and
        // removes every attachment that matches.
        _mediaAttachments.RemoveAll(x => x.FileAttachmentGuid == fileToBeDeleted.NewlyUploadedMediaGuid);
        // Only the collection for the removed item's kind is rebuilt here; the combined collection
        // keeps its current instance.
        if (!fileToBeDeleted.IsPhoto)
        {
            var fileAttachments = _mediaAttachments.Where(x => !x.IsPhoto).ToList();
            FileAttachmentDisplayList = new ObservableRangeCollection<DefaultMediaAttachmentDisplayModel>(fileAttachments
                .Select(@file => @file.GetMediaAttachmentDisplayModel(@file.FileAttachmentGuid != Guid.Empty)));
        }
        else
        {
            var photoAttachments = _mediaAttachments.Where(x => x.IsPhoto).ToList();
            PhotoAttachmentDisplayList = new ObservableRangeCollection<DefaultMediaAttachmentDisplayModel>(photoAttachments
                .Select(@file => @file.GetMediaAttachmentDisplayModel(@file.FileAttachmentGuid != Guid.Empty)));
        }
        // The hook receives the list as it stands after the removal.
        await UpdateMediaAttachments(_mediaAttachments);
        await Task.CompletedTask;
    }

    public async Task HandleMediaAttachmentSelectedAsync(DefaultMediaAttachmentDisplayModel mediaDisplayModel)
    {
        // A null selection is ignored.
        if (mediaDisplayModel == null)
            return;

        //360 Viewer
        if (mediaDisplayModel is { IsPhoto: true, SpecialFileType: SpecialFileType._360Photo })
        {
            // 360 photos are handled before the offline check, so the viewer opens even when
            // offline.
            await NavigateTo360ViewerAsync(mediaDisplayModel.ProjectOrContractorId, mediaDisplayModel.ItemId,
                mediaDisplayModel.SpecialFileType);
            return;
        }

        //No file downloads while offline
        if (!mediaDisplayModel.IsPhoto && IsAppOffline)
        {
            await DisplayMessage(GetTranslation("DeviceOffline"), GetTranslation("OfflineMessageForViewFiles"));
            return;
        }

        // The index is taken within the attachments whose SpecialFileType is None, matching
        // UserFileOId to ItemId. With [360 photo, file A, file B] and B selected, the list is [A,
        // B] and the index is 1. If nothing matches, FindIndex gives -1, and that value is passed
        // on as is.
        var fileAttachmentList = _mediaAttachments.Where(i => i.SpecialFileType == SpecialFileType.None).ToList();
        var fileAttachmentIndex = fileAttachmentList.FindIndex(c => c.UserFileOId == mediaDisplayModel.ItemId);

        await HandleFileAttachmentInteractionAsync((fileAttachmentIndex, fileAttachmentList), _fileDownloadService,
            _shareFileService);
    }

    private void DownloadAttachmentsToDisk(List<FileAttachment> mediaAttachments)
    {
        try
        {
            // The background task is started and not awaited, so this method returns at once.
            Task.Run(() =>
            {
                foreach (var attachment in mediaAttachments)
                {
                    // Each photo URL is loaded with a 30-day cache duration into the disk cache
                    // only.
                    var taskParameter = ImageService.Instance
                        .LoadUrl(attachment.FileAttachmentUrl, TimeSpan.FromDays(30))
                        .WithCache(CacheType.Disk);
                    // The returned task is not awaited, so the downloads for all photos are
                    // started one after another without waiting for each to finish.
                    taskParameter.DownloadOnlyAsync<Stream>(ImageService.Instance);
                }
            });
        }
        catch (Exception)
        {
        }
    }

    #region INavigatingViewModel Explicit Interface Implementations

    /// <summary>
    /// Forwards the interface's IsBusy to the base property, so callers through
    /// INavigatingViewModel read and write the same state.
    /// </summary>
    bool INavigatingViewModel.IsBusy
    {
        get => IsBusy;
        set => IsBusy = value;
    }

    #endregion
}
