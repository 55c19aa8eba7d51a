/*
 * Runs a page where the user picks up to five photos or files for a project, adds a description,
 * labels and share settings, and uploads them. Navigation data sets the media type, project,
 * association type and what to do after upload. Loading fetches the project's allowed extensions,
 * labels and visibility rules, then asks for storage permissions. The picker and label-page round
 * trips set BlockExecutingAppearingCommand so the next load keeps the list built so far. Upload
 * turns each attachment into a request, reports files that didn't go through, merges local data
 * into the returned results, calls back and pops the page.
 */
#nullable disable

using CommunityToolkit.Mvvm.ComponentModel;
using SyreRa.Components.DisplayModels;
using MvvmHelpers;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests.Projects.Shared;
using SyreRa.Core.Entities.Responses.Authentication;
using SyreRa.Core.Entities.Responses.Projects.Shared;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.DeadEnds;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.Media;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Shared;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.PageModels.Base;
using SyreRa.UI.Entities.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories.Projects;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using System.Windows.Input;
using SyreRa.UI.Entities.Constants;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Shared
{
    public class MediaUploaderPageViewModel : NavigatingViewModel, IMediaUploaderPageViewModel
    {
        #region Fields
        /// <summary>
        /// Chosen by the caller through TransferredData; decides whether the camera/gallery or the
        /// file picker is used and which label type is offered.
        /// </summary>
        MediaType _selectedMediaType;
        MediaAssociationType _selectedFileAssociationType;
        string _pageTitle;
        string _mediaButtonText;
        string _mediaDescription;
        /// <summary>
        /// Always replaced with a new list instead of being changed in place, because a plain List
        /// raises no change events and SetProperty only notifies when the reference changes.
        /// </summary>
        List<FileAttachment> _mediaDisplayList;
        readonly IMediaService _mediaService;
        readonly IProjectClientServiceRepository _projectClientServiceRepository;
        /// <summary>
        /// Extensions the server accepts for this project, filled by the load; while it is null
        /// every picked file is rejected as unsupported.
        /// </summary>
        string[] _allowedFileTypes;
        readonly string _maxMediaCountReachedErrorTitle = GetTranslation("MaxReachedErrorTitle");
        /// <summary>
        /// Both limit messages put the same fixed count of five into the translated text that the
        /// add methods enforce.
        /// </summary>
        readonly string _maxImageCountReachedErrorDescription = string.Format(GetTranslation("MaxPhotoUploadLimitReachedPO"), 5);
        readonly string _maxFileCountReachedErrorDescription = string.Format(GetTranslation("MaxFileUploadLimitReachedPO"), 5);
        int _projectId;
        readonly IValidationHelper _validationHelper;
        readonly ICustomAlertHelper _customAlertHelper;
        bool _isShareSettingsVisibleToClient;
        bool _isShareSettingsEnabledToClient;
        bool _isShareSettingsNotAvailableToClient;
        bool _isShareSettingsVisibleToPartner;
        bool _isShareSettingsEnabledToPartner;
        bool _isShareSettingsNotAvailableToPartner;
        bool _isShareSettingsAvailableToClientAndPartner;
        /// <summary>
        /// When true, the page does not pop itself after a successful upload and leaves navigation
        /// to the caller or the callback.
        /// </summary>
        bool _requiresCustomPopAfterFileUploads;
        /// <summary>
        /// Upload settings from the last load; the share-settings, label and visibility methods all
        /// read it, so they only work after a load succeeded.
        /// </summary>
        MediaSupportedExtensionResponse _mediaSupportedExtensionResponse;
        readonly IFilesService _filesService;
        /// <summary>
        /// Optional hook from the caller, awaited with the uploaded results before any pop.
        /// </summary>
        Func<List<FileAttachment>, Task> _fileUploadSuccessfulCallback;
        /// <summary>
        /// Labels offered on the last trip to the labels page, rebuilt by AddLabelsAsync each time.
        /// </summary>
        public List<MediaLabels> FilteredLabelsList;
        #endregion

        /// <summary>
        /// SelectedLabels and MediaDisplayList are created here so the commands and load can use
        /// them without null checks; each command only wraps one async method.
        /// </summary>
        public MediaUploaderPageViewModel(IFilesService filesService, ICustomAlertHelper customAlertHelper, IValidationHelper validationHelper, IProjectClientServiceRepository projectClientServiceRepository, IMediaService mediaService, IAnalyticsService analyticsService, IMessageDialogService dialogService, IUserDataHelper userDataHelper, INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
        {
            _filesService = filesService;
            _mediaService = mediaService;
            _validationHelper = validationHelper;
            _customAlertHelper = customAlertHelper;
            _projectClientServiceRepository = projectClientServiceRepository;
            SelectedLabels = new ObservableRangeCollection<SelectableItemDisplayModel>();
            Load = BaseCommand.FromTask(async () => await LoadDataAsync());
            Retry = BaseCommand.FromTask(async () => await RetryLoadDataAsync());
            MediaDisplayList = new();
            AddMedia = BaseCommand.FromTask(async () => await AddMediaAsync());
            AddLabels = BaseCommand.FromTask(async () => await AddLabelsAsync());
            RemoveMedia = BaseCommand.FromTask<FileAttachment>(async (s) => await RemoveMediaAsync(s));
            UploadMedia = BaseCommand.FromTask(async () => await UploadMediaAsync());
        }

        #region Properties
        public string PageTitle
        {
            get => _pageTitle;
            set => SetProperty(ref _pageTitle, value);
        }

        public string MediaButtonText
        {
            get => _mediaButtonText;
            set => SetProperty(ref _mediaButtonText, value);
        }

        public string MediaDescription
        {
            get => _mediaDescription;

            set => SetProperty(ref _mediaDescription, value);
        }

        public ICommand RemoveMedia { get; }

        public ICommand AddMedia { get; }
        public ICommand AddLabels { get; }
        public ICommand UploadMedia { get; }

        /// <summary>
        /// Write-only entry point for navigation data; anything that isn't a
        /// MediaUploaderDataTransfer is ignored and leaves the previous settings in place.
        /// </summary>
        public override object TransferredData
        {
            set
            {
                if (value is not MediaUploaderDataTransfer mediaUploaderDataTransfer)
                    return;

                _selectedMediaType = mediaUploaderDataTransfer.SelectedMediaType;
                _selectedFileAssociationType = mediaUploaderDataTransfer.SelectedFileAssociationType;
                _projectId = mediaUploaderDataTransfer.ProjectId;
                _requiresCustomPopAfterFileUploads = mediaUploaderDataTransfer.RequiresCustomPopAfterFileUploads;
                _fileUploadSuccessfulCallback = mediaUploaderDataTransfer.FilesUploadSuccessfullCallback;
                // Cleared so that the first load after new navigation data runs the full fetch and
                // reset instead of the short path.
                BlockExecutingAppearingCommand = false;
            }
        }
        public List<FileAttachment> MediaDisplayList
        {
            get => _mediaDisplayList;
            set => SetProperty(ref _mediaDisplayList, value);
        }

        public bool IsShareSettingsVisibleToClient
        {
            get => _isShareSettingsVisibleToClient;
            set => SetProperty(ref _isShareSettingsVisibleToClient, value);
        }

        public bool IsShareSettingsEnabledToClient
        {
            get => _isShareSettingsEnabledToClient;
            set => SetProperty(ref _isShareSettingsEnabledToClient, value);
        }

        public bool IsShareSettingsNotAvailableToClient
        {
            get => _isShareSettingsNotAvailableToClient;
            set => SetProperty(ref _isShareSettingsNotAvailableToClient, value);
        }

        public bool IsShareSettingsVisibleToPartner
        {
            get => _isShareSettingsVisibleToPartner;
            set => SetProperty(ref _isShareSettingsVisibleToPartner, value);
        }

        public bool IsShareSettingsEnabledToPartner
        {
            get => _isShareSettingsEnabledToPartner;
            set => SetProperty(ref _isShareSettingsEnabledToPartner, value);
        }

        public bool IsShareSettingsNotAvailableToPartner
        {
            get => _isShareSettingsNotAvailableToPartner;
            set => SetProperty(ref _isShareSettingsNotAvailableToPartner, value);
        }

        public bool IsShareSettingsAvailableToClientAndPartner
        {
            get => _isShareSettingsAvailableToClientAndPartner;
            set => SetProperty(ref _isShareSettingsAvailableToClientAndPartner, value);
        }

        /// <summary>
        /// Holds the labels chosen on the labels page, or a single "NoLabels" placeholder item when
        /// the project has no labels at all.
        /// </summary>
        public ObservableRangeCollection<SelectableItemDisplayModel> SelectedLabels { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// LoadDataInternalAsync catches its own exceptions, so the busy and completed flags are
        /// always restored after it.
        /// </summary>
        async Task LoadDataAsync()
        {
            IsBusy = true;
            LoadCompleted = false;

            await LoadDataInternalAsync();

            IsBusy = false;
            LoadCompleted = true;
        }

        /// <summary>
        /// Clears the block flag first, so a retry always does the full fetch even if the user left
        /// for a picker just before the error.
        /// </summary>
        async Task RetryLoadDataAsync()
        {
            BlockExecutingAppearingCommand = false;
            await LoadDataAsync();
        }

        /// <summary>
        /// Title and button text are set on every run; the rest only runs when the page isn't
        /// coming back from a picker or label page, in which case the flag is cleared and the
        /// current list, description and labels are kept.
        /// </summary>
        private async Task LoadDataInternalAsync()
        {
            try
            {
                SetUIElementsAsync();
                if (BlockExecutingAppearingCommand)
                {
                    BlockExecutingAppearingCommand = false;
                    return;
                }

                // Starts each full load from an empty list, description and label selection, so
                // earlier picks for another project don't carry over.
                await ResetUIAsync();
                BlockExecutingAppearingCommand = false;

                // The settings depend on the project and the association type, both set from
                // TransferredData, so navigation data must arrive before this load.
                _mediaSupportedExtensionResponse = await _projectClientServiceRepository.GetUserMediaUploadSettingsForProjectAsync(_projectId, _selectedFileAssociationType, ClientConstants.NeedsToRefreshTimeInSeconds);

                _allowedFileTypes = _mediaSupportedExtensionResponse.SupportedMediaExtensions.ToArray();

                // Share settings and the empty-label placeholder both read the response just
                // stored, so they must come after the fetch.
                SetShareSettingsUI();
                SetEmptyLabelsListUI();
                // Permission problems are reported inside this call and don't throw, so the error
                // screen is still cleared and the refresh time recorded.
                await CheckAndRequestPermissions();
                ShowErrorScreen = false;
                LastRefreshTime = DateTime.UtcNow;
            }
            catch (Exception ex)
            {
                ErrorHappened(ex);
            }
        }

        /// <summary>
        /// Uses the MAUI Permissions API: each storage permission is only requested when its check
        /// says it isn't granted, and one message covers either one being refused.
        /// </summary>
        async Task CheckAndRequestPermissions()
        {
            try
            {
                var readPermission = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
                if (readPermission != PermissionStatus.Granted)
                    readPermission = await Permissions.RequestAsync<Permissions.StorageRead>();

                var writePermission = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
                if (writePermission != PermissionStatus.Granted)
                    writePermission = await Permissions.RequestAsync<Permissions.StorageWrite>();

                if (readPermission != PermissionStatus.Granted || writePermission != PermissionStatus.Granted)
                {
                    LogEvent("Read or Write Permissions not granted.");
                    ShowErrorMessage("Please allow Read and Write Storage permissions");
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
        }

        protected override async Task ClearModelData()
        {
            await ResetUIAsync();
        }

        /// <summary>
        /// Runs on a full load and when the model data is cleared; the list gets a new instance so
        /// the view sees the change.
        /// </summary>
        async Task ResetUIAsync()
        {
            MediaDisplayList = new();
            MediaDescription = string.Empty;
            SelectedLabels.Clear();
            await Task.CompletedTask;
        }

        /// <summary>
        /// Any media type other than Image or Files does nothing.
        /// </summary>
        async Task AddMediaAsync()
        {
            switch (_selectedMediaType)
            {
                case MediaType.Image:
                    await AddImagesAsync();
                    break;
                case MediaType.Files:
                    await AddFilesAsync();
                    break;
            }
        }

        /// <summary>
        /// Only sets the title and button text for the two known media types; for any other type
        /// they keep their last values.
        /// </summary>
        void SetUIElementsAsync()
        {
            switch (_selectedMediaType)
            {
                case MediaType.Image:
                    PageTitle = GetTranslation("AttachPhotos");
                    MediaButtonText = GetTranslation("SelectPhotos");
                    break;
                case MediaType.Files:
                    PageTitle = GetTranslation("AttachFiles");
                    MediaButtonText = GetTranslation("SelectFiles");
                    break;
            }
        }

        /// <summary>
        /// Each side gets three flags from the server's settings: the default checkbox value,
        /// whether the user may change it (Customizable) and whether the option is hidden (Hidden).
        /// </summary>
        void SetShareSettingsUI()
        {
            IsShareSettingsVisibleToClient = _mediaSupportedExtensionResponse.MediaVisibilityUserSettings.DefaultClientUserFileVisibilityValue;
            IsShareSettingsEnabledToClient = _mediaSupportedExtensionResponse.MediaVisibilityUserSettings.ClientUserFileVisibilityType == MediaVisibilityType.Customizable;
            IsShareSettingsNotAvailableToClient = _mediaSupportedExtensionResponse.MediaVisibilityUserSettings.ClientUserFileVisibilityType == MediaVisibilityType.Hidden;

            IsShareSettingsVisibleToPartner = _mediaSupportedExtensionResponse.MediaVisibilityUserSettings.DefaultPartnerUserFileVisibilityValue;
            IsShareSettingsEnabledToPartner = _mediaSupportedExtensionResponse.MediaVisibilityUserSettings.PartnerUserFileVisibilityType == MediaVisibilityType.Customizable;
            IsShareSettingsNotAvailableToPartner = _mediaSupportedExtensionResponse.MediaVisibilityUserSettings.PartnerUserFileVisibilityType == MediaVisibilityType.Hidden;

            // True only when both client and partner options are hidden.
            IsShareSettingsAvailableToClientAndPartner = IsShareSettingsNotAvailableToClient && IsShareSettingsNotAvailableToPartner;
        }

        /// <summary>
        /// When the project has any labels this leaves SelectedLabels alone; with none it shows a
        /// single "NoLabels" placeholder flagged IsEmpty.
        /// </summary>
        void SetEmptyLabelsListUI()
        {
            if (_mediaSupportedExtensionResponse.MediaLabelsList.Any())
                return;

            List<SelectableItemDisplayModel> emptyLabelList = new()
            {
                new()
                {
                    Description = GetTranslation("NoLabels"),
                    IsEmpty = true,
                }
            };

            SelectedLabels.ReplaceRange(emptyLabelList);
        }

        /// <summary>
        /// The limit check only stops the user when the list already holds exactly five items; the
        /// count passed to the gallery limits further picks.
        /// </summary>
        async Task AddImagesAsync()
        {
            try
            {
                //Currently setting to 5 Images
                if (MediaDisplayList.Count == 5)
                {
                    await DisplayMessage(_maxMediaCountReachedErrorTitle, _maxImageCountReachedErrorDescription);
                    return;
                }

                string pictureTitleTranslation = GetTranslation("Picture");
                string takePictureTranslation = GetTranslation("TakePicture");
                string choosePictureTranslation = GetTranslation("ChoosePicture");

                // The chosen source is compared with the translated button texts, so a cancelled
                // or dismissed sheet matches neither branch and nothing is added.
                string selectedImageSource = await DisplayActionSheet(pictureTitleTranslation, new[] { takePictureTranslation, choosePictureTranslation });
                var existingList = new List<FileAttachment>(MediaDisplayList);
                // Set before leaving for the camera or gallery so that the load run when the page
                // comes back keeps the list instead of resetting it.
                BlockExecutingAppearingCommand = true;

                if (selectedImageSource == takePictureTranslation)
                {
                    // An empty result, for example when the camera is cancelled, returns without
                    // changing the list.
                    byte[] image = await _mediaService.TakePhotoAsync();

                    if (image.IsEmpty())
                        return;

                    // Camera photos get a fresh GUID, a tick-based .png name and the description
                    // typed so far; the GUID later links the upload result back to this item.
                    existingList.Add(new()
                    {
                        DataArray = image,
                        FileAttachmentGuid = Guid.NewGuid(),
                        FileAttachmentName = $"{DateTime.Now.Ticks}.png",
                        Description = MediaDescription,
                        IsPhoto = true,
                    });

                    MediaDisplayList = existingList.ToList();
                }
                else if (selectedImageSource == choosePictureTranslation)
                {
                    // The handler removes itself when it runs, so each gallery visit subscribes
                    // once; the results arrive through the event, not from this await.
                    _mediaService.FinishedPickingImages += MediaService_FinishedPickingImages;
                    // Asks the gallery for at most the free slots, e.g. three photos already
                    // picked gives a limit of 2.
                    await _mediaService.OpenGalleryAsync(5 - existingList.Count);
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
        }

        /// <summary>
        /// Files are checked against the server's extensions one by one; accepted ones are added,
        /// rejected names are collected and shown in one message after the loop.
        /// </summary>
        async Task AddFilesAsync()
        {
            try
            {
                if (MediaDisplayList.Count == 5)
                {
                    await DisplayMessage(_maxMediaCountReachedErrorTitle, _maxFileCountReachedErrorDescription);
                    return;
                }

                var existingList = new List<FileAttachment>(MediaDisplayList);
                // Set before the picker opens so the load after returning doesn't wipe the list
                // being built.
                BlockExecutingAppearingCommand = true;
                List<string> fileNames = new();

                List<FileData> fileList = await _mediaService.PickFilesAsync();
                // A null result from the picker leaves the list and page unchanged.
                if (fileList is not null)
                {
                    foreach (var file in fileList)
                    {
                        // A file with bytes but no extension is treated as "docx" before the
                        // extension check.
                        if (file.FileExtension.IsEmpty() && !file.DataArray.IsEmpty()) file.FileExtension = "docx";

                        // The extension is lower-cased for the check, and a missing extension or a
                        // null allowed list both make the file count as unsupported.
                        if (_allowedFileTypes?.Contains(file.FileExtension?.ToLower() ?? "") == true)
                        {
                            existingList.Add(new()
                            {
                                FileAttachmentName = file.FileName,
                                FileAttachmentUrl = file.FilePath,
                                UploadDate = DateTime.Now,
                                FileExtension = file.FileExtension,
                                DataArray = file.DataArray,
                                FileAttachmentGuid = Guid.NewGuid(),
                                IsPhoto = false,
                                Description = MediaDescription
                            });
                        }
                        else
                        {
                            fileNames.Add(file.FileName);
                        }
                    }

                    await Task.Delay(100);

                    if (fileNames.Any())
                    {
                        // The validation helper builds the title and text from the rejected names;
                        // on iOS the custom alert is used, elsewhere the standard dialog.
                        ValidationErrorModel validationModel = _validationHelper.GetMediaValidationErrorMessage(fileNames, GetTranslation("FileTypeNotSupportedError"));

                        if (ClientConstants.BuildConfiguration.Platform == BuildPlatforms.iOS)
                            await _customAlertHelper.DisplayCustomAlertAsync(CustomAlertTextAlignType.None, validationModel.Title, validationModel.Content, GetTranslation("Ok"));
                        else
                            await DisplayMessage(validationModel.Title, validationModel.Content, GetTranslation("Ok"));
                    }

                    // The file picker has no count limit, so extra files are trimmed here
                    // afterwards: with seven in the list, extraPickedImages is 2 and removing two
                    // entries brings the count back to five, then the limit message is shown.
                    if (existingList.Count > 5)
                    {
                        int extraPickedImages = existingList.Count - 5;
                        //Here we remove the extra files that we got with the file picker
                        if (existingList.Count > 5)
                        {
                            existingList.RemoveRange(4, extraPickedImages);

                            await DisplayMessage(_maxMediaCountReachedErrorTitle, _maxFileCountReachedErrorDescription);
                        }
                    }
                    MediaDisplayList = existingList.ToList();
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
        }

        /// <summary>
        /// Matches by GUID rather than by reference, so a copy of the item with the same GUID still
        /// removes the stored entry; an unknown GUID leaves the list as it is.
        /// </summary>
        async Task RemoveMediaAsync(FileAttachment file)
        {
            List<FileAttachment> existingList = new(MediaDisplayList);

            FileAttachment existingFile = MediaDisplayList.FirstOrDefault(i => i.FileAttachmentGuid == file.FileAttachmentGuid);

            if (existingFile is null)
                return;

            existingList.Remove(existingFile);
            MediaDisplayList = existingList.ToList();
            await Task.CompletedTask;
        }

        /// <summary>
        /// Gallery images get a fresh GUID and a tick-based .png name but no Description; an empty
        /// result still unsubscribes the handler.
        /// </summary>
        void MediaService_FinishedPickingImages(object sender, List<byte[]> e)
        {
            if (!e.IsEmpty())
            {
                var existingList = new List<FileAttachment>(MediaDisplayList);

                existingList.AddRange(e.Select(i => new FileAttachment()
                {
                    DataArray = i,
                    FileAttachmentGuid = Guid.NewGuid(),
                    FileAttachmentName = $"{DateTime.Now.Ticks}.png",
                    IsPhoto = true,
                }));

                // The trim to five only runs on Android; on other platforms the list takes
                // whatever the gallery returned.
                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    if (existingList.Count > 5)
                    {
                        int extraPickedImages = existingList.Count - 5;
                        //Here we remove the extra pictures that we got with the gallery
                        if (existingList.Count > 5)
                        {
                            existingList.RemoveRange(4, extraPickedImages);

                            // The message task is not awaited, so the list is updated while the
                            // message is still showing.
                            DisplayMessage(_maxMediaCountReachedErrorTitle, _maxImageCountReachedErrorDescription).ConfigureAwait(false);
                        }
                    }
                }

                MediaDisplayList = existingList.ToList();
            }

            _mediaService.FinishedPickingImages -= MediaService_FinishedPickingImages;
        }

        /// <summary>
        /// A label counts as selected when any item in SelectedLabels has its LabelOId as TypeId;
        /// selected labels are also grouped under "Labels".
        /// </summary>
        SelectableItemDisplayModel GetLabelItemForDisplay(MediaLabels selectedLabel)
        {
            SelectableItemDisplayModel selectableItem = new()
            {
                Description = selectedLabel.Name,
                TypeId = selectedLabel.LabelOId,
                IsSelected = SelectedLabels.Any(i => i.TypeId == selectedLabel.LabelOId),
                GroupName = SelectedLabels.Any(i => i.TypeId == selectedLabel.LabelOId) ? "Labels" : string.Empty
            };

            return selectableItem;
        }

        /// <summary>
        /// Hidden and Customizable are passed through as they are; any other server setting becomes
        /// Visible when the client checkbox is ticked and Default when not.
        /// </summary>
        MediaVisibilityType GetClientUserVisibilityType()
        {
            return _mediaSupportedExtensionResponse.MediaVisibilityUserSettings.ClientUserFileVisibilityType switch
            {
                MediaVisibilityType.Hidden => MediaVisibilityType.Hidden,
                MediaVisibilityType.Customizable => MediaVisibilityType.Customizable,
                _ => IsShareSettingsVisibleToClient ? MediaVisibilityType.Visible : MediaVisibilityType.Default,
            };
        }

        /// <summary>
        /// Same mapping as for clients, using the partner checkbox: e.g. a non-hidden,
        /// non-customizable setting with the box ticked sends Visible.
        /// </summary>
        MediaVisibilityType GetPartnerUserVisibilityType()
        {
            return _mediaSupportedExtensionResponse.MediaVisibilityUserSettings.PartnerUserFileVisibilityType switch
            {
                MediaVisibilityType.Hidden => MediaVisibilityType.Hidden,
                MediaVisibilityType.Customizable => MediaVisibilityType.Customizable,
                _ => IsShareSettingsVisibleToPartner ? MediaVisibilityType.Visible : MediaVisibilityType.Default,
            };
        }

        /// <summary>
        /// Every file in one upload gets the same description, labels, visibility and association
        /// type; only the bytes, name and GUID differ per file.
        /// </summary>
        MediaAttachmentRequest GetMediaAttachment(FileAttachment fileAttachment)
        {
            return new MediaAttachmentRequest
            {
                FileContentBytes = fileAttachment.DataArray,
                FileName = fileAttachment.FileAttachmentName,
                ClientUserFileVisibilityType = GetClientUserVisibilityType(),
                PartnerUserFileVisibilityType = GetPartnerUserVisibilityType(),
                MediaLabelList = _mediaSupportedExtensionResponse.MediaLabelsList.Where(c => SelectedLabels.Any((x) => x.TypeId == c.LabelOId)).ToList(),
                Description = MediaDescription,
                FileAssociationType = _selectedFileAssociationType,
                MediaAttachmentGuid = fileAttachment.FileAttachmentGuid
            };
        }

        /// <summary>
        /// Set so that returning from the labels page keeps the current list and description
        /// instead of a full reload.
        /// </summary>
        async Task AddLabelsAsync()
        {
            BlockExecutingAppearingCommand = true;
            // Only labels whose type name matches the media type ("File" for files, "Photo"
            // otherwise) are offered, sorted by name.
            FilteredLabelsList = _selectedMediaType == MediaType.Files
                ? _mediaSupportedExtensionResponse.MediaLabelsList.Where(c => c.LabelTypeName == "File").OrderBy(label => label.Name).ToList()
                : _mediaSupportedExtensionResponse.MediaLabelsList.Where(c => c.LabelTypeName == "Photo").OrderBy(label => label.Name).ToList();


            List<SelectableItemDisplayModel> labelDisplayModelList = FilteredLabelsList.Select(GetLabelItemForDisplay).ToList();

            // The labels page sends its selection back through ReceiveData.
            await NavigationHelper.NavigateAsync<IMediaLabelsPageViewModel>(Navigation, labelDisplayModelList);
        }

        /// <summary>
        /// Builds one request per attachment, uploads them together and handles three outcomes:
        /// save exception, partial failure with reported results, or any other validation error.
        /// </summary>
        async Task UploadMediaAsync()
        {
            try
            {
                IsBusy = true;
                List<MediaAttachmentRequest> mediaRequest = MediaDisplayList.Select(GetMediaAttachment).ToList();

                MediaAttachmentListResponse response = await _filesService.UploadMediaFiles(mediaRequest);

                // A save exception in the error list shows the generic error and stops before any
                // callback or pop.
                if (response.OperationResult.ValidationErrorList.Contains(PresentationConstants.ErrorCodes.ExceptionOccuredSavingFile))
                {
                    var errorTitle = GetTranslation("Default_Error_Title");
                    await DisplayMessage(errorTitle, GetTranslation("Default_Error_Body"));
                    return;
                }

                if (response.OperationResult.ValidationError)
                {
                    // A validation error with no error codes but some results is treated as
                    // partial success: requests whose GUID is missing from the results are named
                    // as not sent, and the rest goes on to the callback and pop.
                    if (!response.OperationResult.ValidationErrorList.Any() && response.FileUploadResultList.Any())
                    {
                        List<string> fileNames = new();
                        List<MediaAttachmentRequest> listOfUnSendMediaFiles = mediaRequest.Where(c => response.FileUploadResultList.All((x) => x.FileAttachmentGuid != c.MediaAttachmentGuid)).ToList();
                        listOfUnSendMediaFiles.ForEach(x => fileNames.Add(x.FileName));

                        ValidationErrorModel validationModel = _validationHelper.GetMediaValidationErrorMessage(fileNames, GetTranslation("UnSentFileError"));

                        if (ClientConstants.BuildConfiguration.Platform == BuildPlatforms.iOS)
                            await _customAlertHelper.DisplayCustomAlertAsync(CustomAlertTextAlignType.None, validationModel.Title, validationModel.Content, GetTranslation("Ok"));
                        else
                            await DisplayMessage(validationModel.Title, validationModel.Content, GetTranslation("Ok"));
                    }
                    else
                    {
                        // Any other validation error shows the generic message and leaves the page
                        // open with the list intact.
                        await DisplayMessage(GetTranslation("Default_Error_Title"), GetTranslation("Default_Error_Body"));
                        return;
                    }
                }

                // Results are matched to local attachments by GUID to copy the photo flag,
                // extension and bytes; results with no local match are left as they are.
                response.FileUploadResultList.ForEach(res =>
                {
                    FileAttachment existingFile = MediaDisplayList.SingleOrDefault(c => c.FileAttachmentGuid == res.FileAttachmentGuid);
                    if (existingFile is not null)
                    {
                        res.IsPhoto = existingFile.IsPhoto;
                        res.FileExtension = existingFile.FileExtension;
                        res.DataArray = existingFile.DataArray;
                        // Marked viewable by clients only when the current user is a client; with
                        // no user info it is false.
                        res.IsViewableByClients = UserInfo?.CoConUserType == UserType.Client;
                    }
                });

                // The callback gets the enriched results and is awaited before any pop.
                if (_fileUploadSuccessfulCallback is not null)
                    await _fileUploadSuccessfulCallback(response.FileUploadResultList);

                if (!_requiresCustomPopAfterFileUploads)
                    await NavigationHelper.PopAsync(Navigation);
            }
            catch (Exception ex)
            {
                // Builds the error message from the exception, shows it and logs it on a
                // background task; IsBusy is reset in finally on every path.
                await Task.Run(async () =>
                {
                    ValidationErrorModel validationModel = _validationHelper.GetExceptionErrorMessage(ex);
                    await DisplayMessage(validationModel.Title, validationModel.Content);
                    LogException(ex);
                });
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Only handles a selection list coming back from the labels page; it is sorted by
        /// description and replaces the current selection, and all other data is ignored.
        /// </summary>
        public override void ReceiveData<T>(object dataToReceive)
        {
            if (typeof(T) == typeof(IMediaLabelsPageViewModel) && dataToReceive is List<SelectableItemDisplayModel> selectedListData)
            {
                selectedListData = selectedListData.OrderBy(user => user.Description).ToList();
                SelectedLabels.ReplaceRange(selectedListData);
            }
        }
        #endregion
    }
}
