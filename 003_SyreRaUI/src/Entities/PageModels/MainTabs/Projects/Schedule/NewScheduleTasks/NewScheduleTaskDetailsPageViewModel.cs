/*
 * Runs the page that shows one published schedule task: its name, dates, work days, percent
 * complete, notes, assignees, predecessors, attachments and latest comment. TransferredData
 * supplies the task and project ids. The Load command runs LoadDataAsync, which reads the task
 * details and the closest task from the schedule repository, works out the edit and complete
 * rights, and has SetUIElements fill the bound properties and lists. Percent changes from the
 * slider or the complete button go through UpdateScheduleTaskProgress, which saves through the
 * schedule service, tells other page models on success, and restores the old value on failure.
 * Navigation commands hand the loaded detail item to other pages and do nothing while an update
 * runs. Several paths set LastRefreshTime to the default DateTime, the time stamp that the
 * freshness check in LoadDataInternalAsync reads.
 */
using System.Windows.Input;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Constants.Repository;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.Schedule;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests.Projects.Schedule;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.Schedule;
using SyreRa.Core.Entities.Responses.Schedule;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Constants;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Communications;
using SyreRa.UI.Entities.DataTransfer.MainTabs.DeadEnds;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.Schedule;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Tasks;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.DisplayModels.Projects.NewScheduleTasks;
using SyreRa.UI.Entities.DisplayModels.Projects.ScheduleTasks;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks;
using SyreRa.UI.Entities.Interfaces.MainTabs.Tasks;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.PageModels.Base;
using SyreRa.UI.Entities.PageModels.Shared;
using MvvmHelpers;
using Microsoft.Maui.Controls;
// ReSharper disable InconsistentNaming

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Schedule.NewScheduleTasks;

/// <summary>
/// Page model for one schedule task's details. It builds on the media attachment handler, so its
/// upload and attachment handling is tied to this task through
/// SetDataTransferPropertiesForFileUploads.
/// </summary>
public class NewScheduleTaskDetailsPageViewModel : MediaAttachmentsHandlerViewModel, INewScheduleTaskDetailsPageViewModel
{
    private readonly IShareFileService _shareFileService;
    private readonly IScheduleRepository _scheduleRepository;
    private readonly IScheduleService _scheduleService;
    private readonly IFileDownloadService _fileDownloadService;
    private readonly IDevice _device;
    private readonly IValidationHelper _validationHelper;
    private readonly ICurrentProjectHelper _currentProjectHelper;
    /// <summary>
    /// The task loaded from the repository. Progress saves and uploads change it in place, and the
    /// edit pages receive this same object.
    /// </summary>
    private ScheduleTaskDetailItem _scheduleTaskDetailItem;
    private string _privateNote;
    private string _publicNote;
    /// <summary>
    /// Ids of the task passed in by navigation. It starts as an empty transfer object and
    /// ResetUIAsync sets it to null.
    /// </summary>
    private TaskItemDetailDataTransfer _selectedScheduleTaskItem;
    private Comment _latestComment;
    private bool _isCommentsSectionVisible;
    private string _viewCommentsText;
    private bool _canEditScheduleTask;
    private bool _canMarkScheduleTasksComplete;
    /// <summary>
    /// True when the same task id is passed in again, or after a load succeeds. Together with the
    /// refresh time it lets a service load be skipped.
    /// </summary>
    private bool _isTaskIdInMemory;
    private bool _isScheduleInDraftMode;
    private string _taskName;
    private string _startAndFinishDate;
    private int _workDays;
    private int _percentComplete;
    private bool _isUpdateTaskInProgress;
    private bool _isScheduleTaskDetailsVisible;
    /// <summary>
    /// Set after a progress save succeeds and cleared at the start of every load. It is handed to
    /// the add/edit task page.
    /// </summary>
    private bool _needRefresh;
    /// <summary>
    /// Task the repository finds from the loaded task's sequence number. It is only passed on to
    /// the add/edit task page.
    /// </summary>
    private PublishedScheduleTaskBasicInfo _closestScheduleTaskItem;
    private ObservableRangeCollection<ScheduleTaskDetailListItemDisplayModel> _assigneesDisplayList;
    private ObservableRangeCollection<ScheduleTaskPredecessorListItemDisplayModel> _predecessorDisplayList;

    public NewScheduleTaskDetailsPageViewModel(IFileDownloadService fileDownloadService,
        IShareFileService shareFileService,
        IValidationHelper validationHelper,
        IDevice device,
        IAnalyticsService analyticsService,
        IScheduleService scheduleService, IMessageDialogService dialogService, IUserDataHelper userDataHelper,
        INavigationHelper navigationHelper,
        IScheduleRepository scheduleRepository,
        ICurrentProjectHelper currentProjectHelper) : base(
        fileDownloadService, shareFileService, analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        // The command parameter arrives as an object. LoadDataAsync treats null as true (fetch
        // from service) and uses the configured refresh window.
        Load = BaseCommand.FromTask(async shouldFetchFromService => await LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds, shouldFetchFromService));
        // Retry uses a one-second window and always fetches, so almost any earlier load counts as
        // old enough to reload.
        Retry = BaseCommand.FromTask(async () => await LoadDataAsync(1, true));
        NavigateToAddEditScheduleTask = BaseCommand.FromTask(async () => await NavigateToAddEditScheduleTasksAsync());

        _shareFileService = shareFileService;
        _scheduleService = scheduleService;
        _scheduleRepository = scheduleRepository;
        _fileDownloadService = fileDownloadService;

        _device = device;
        _validationHelper = validationHelper;
        _currentProjectHelper = currentProjectHelper;
        // A non-null start value lets the first TransferredData compare task ids without a
        // previous item.
        _selectedScheduleTaskItem = new TaskItemDetailDataTransfer();
        MarkTaskComplete = BaseCommand.FromTask(async () => await MarkTaskCompleteAsync());
        // Slider path: PercentComplete already holds the value the user picked, so it is saved as
        // it is, with isFromButton false.
        UpdateTaskProgress = BaseCommand.FromTask(async () => await UpdateScheduleTaskProgress(false));
        CommentAttachmentSelected = BaseCommand.FromTask<(int, List<FileAttachment>)>(
            async c => await HandleFileAttachmentInteractionAsync(c, fileDownloadService, shareFileService));
        // The parameter is cast to ScheduleTaskDetailListItemDisplayModel. Any other type throws,
        // while null passes the cast and returns early in the method.
        MediaAttachmentSelected = BaseCommand.FromTask(async m => await NavigateToFileAttachmentInteractionAsync((ScheduleTaskDetailListItemDisplayModel)m));
        NavigateToConversationThread = BaseCommand.FromTask(async () => await NavigateToConversationThreadAsync());
        ScheduleTaskAssigneeDisplayList = new ObservableRangeCollection<ScheduleTaskDetailListItemDisplayModel>();
        ScheduleTaskPredecessorDisplayList = new ObservableRangeCollection<ScheduleTaskPredecessorListItemDisplayModel>();
        NavigateToAddPredecessor = BaseCommand.FromTask(async () => await NavigateToAddPredecessorAsync());
        NavigateToEditPredecessor = BaseCommand.FromTask<ScheduleTaskPredecessorListItemDisplayModel>(async x => await NavigateToEditPredecessorAsync(x));
        NavigateToPhotoUploader = BaseCommand.FromTask(async () => await NavigateToPhotoUploaderAsync());
        PopOutToScheduleTasksPage = BaseCommand.FromTask(async () => await PopoutToScheduleTasksPageAsync());
        HandleOptionIconSelected = BaseCommand.FromTask(async () => await HandleOptionIconSelectedAsync());
        HandleMediaAttachmentSelected = BaseCommand.FromTask<DefaultMediaAttachmentDisplayModel>(async mediaDisplayModel => await HandleMediaAttachmentSelectedAsync(mediaDisplayModel));
    }

    public override object TransferredData
    {
        set
        {
            // Data of any other type is ignored, so the previous task stays selected.
            if (value is not TaskItemDetailDataTransfer taskItemData) return;
            // Compares with the previous task before replacing it. After ResetUIAsync the previous
            // item is null, so the comparison is false and the next load is not skipped.
            _isTaskIdInMemory = _selectedScheduleTaskItem?.TaskId == taskItemData.TaskId;
            _selectedScheduleTaskItem = taskItemData;
            // Points the stored documents list at the key for this task's details only, replacing
            // any earlier key.
            LocalStorageDocuments = [ScheduleRepositoryConstants.GetScheduleTaskDetails(_selectedScheduleTaskItem.TaskId)];
        }
    }
    public bool CanEditScheduleTask
    {
        get => _canEditScheduleTask;
        set => SetProperty(ref _canEditScheduleTask, value);
    }

    public bool CanMarkScheduleTasksComplete
    {
        get => _canMarkScheduleTasksComplete;
        set => SetProperty(ref _canMarkScheduleTasksComplete, value);
    }
    
    public ICommand NavigateToAddPredecessor { get; }

    public ICommand NavigateToEditPredecessor { get; }

    public ICommand NavigateToAddEditScheduleTask { get; }

    public ICommand NavigateToPhotoUploader { get; }

    public string PrivateNote
    {
        get => _privateNote;
        set => SetProperty(ref _privateNote, value);
    }

    public string PublicNote
    {
        get => _publicNote;
        set => SetProperty(ref _publicNote, value);
    }

    public Comment LatestComment
    {
        get => _latestComment;
        set => SetProperty(ref _latestComment, value);
    }
    /// <summary>
    /// Backed by _isCommentsSectionVisible. SetUIElements sets it true when the task has at least
    /// one comment.
    /// </summary>
    public bool IsLatestCommentVisible
    {
        get => _isCommentsSectionVisible;
        set => SetProperty(ref _isCommentsSectionVisible, value);
    }
    public string ViewCommentsText
    {
        get => _viewCommentsText;
        set => SetProperty(ref _viewCommentsText, value);
    }

    public bool IsScheduleInDraftMode
    {
        get => _isScheduleInDraftMode;
        set => SetProperty(ref _isScheduleInDraftMode, value);
    }
    public bool IsScheduleTaskDetailsVisible
    {
        get => _isScheduleTaskDetailsVisible;
        set => SetProperty(ref _isScheduleTaskDetailsVisible, value);
    }


    public DateFormat UserDateFormat => UserInfo.DateFormat;

    public ICommand CommentAttachmentSelected { get; }

    public ICommand MediaAttachmentSelected { get; }

    public ICommand NavigateToConversationThread { get; }

    public ICommand MarkTaskComplete { get; }

    public ICommand UpdateTaskProgress { get; }

    public string TaskName
    {
        get => _taskName;
        set => SetProperty(ref _taskName, value);
    }

    public string StartAndFinishDate
    {
        get => _startAndFinishDate;
        set => SetProperty(ref _startAndFinishDate, value);
    }

    public int WorkDays
    {
        get => _workDays;
        set => SetProperty(ref _workDays, value);
    }

    public int PercentComplete
    {
        get => _percentComplete;
        set => SetProperty(ref _percentComplete, value);
    }

    public bool IsUpdateTaskInProgress
    {
        get => _isUpdateTaskInProgress;
        set => SetProperty(ref _isUpdateTaskInProgress, value);
    }

    public ICommand PopOutToScheduleTasksPage { get; }

    public ICommand HandleOptionIconSelected { get; }

    public ObservableRangeCollection<ScheduleTaskDetailListItemDisplayModel> ScheduleTaskAssigneeDisplayList 
    {
        get => _assigneesDisplayList; 
        set => SetProperty(ref _assigneesDisplayList, value);
    }

    public ObservableRangeCollection<ScheduleTaskPredecessorListItemDisplayModel> ScheduleTaskPredecessorDisplayList
    { 
        get => _predecessorDisplayList; 
        set => SetProperty(ref _predecessorDisplayList, value);
    }

    /// <summary>
    /// Clearing the model resets every bound property and also drops the selected task ids.
    /// </summary>
    protected override Task ClearModelData() => ResetUIAsync();
    
    /// <summary>
    /// After the base handling, it reloads with false, so the repository is asked without a service
    /// fetch and the freshness check in LoadDataInternalAsync is not applied.
    /// </summary>
    public override void HandleDocumentStatusChanged(object status)
    {
        base.HandleDocumentStatusChanged(status);
        if (Load.CanExecute(false))
            Load.Execute(false);
    }

    private async Task LoadDataAsync(int secondsToRefresh, object shouldFetchFromService)
    {
        // Null becomes true. A parameter that is not a boxed bool throws here when it is unboxed.
        bool fetchFromService = (bool)(shouldFetchFromService ?? true);
        // Cleared before every load, so only a save made after this load passes true to the
        // add/edit page.
        _needRefresh = false;
        IsBusy = true; LoadCompleted = false;
        await LoadDataInternalAsync(secondsToRefresh, fetchFromService);
        // Sent after every load, failed or not, because LoadDataInternalAsync catches its own
        // exceptions.
        MessagingCenter.Instance.Send<NewScheduleTaskDetailsPageViewModel>(this, "UpdateScheduleTaskDetailsPageChatDisplay");
        IsBusy = false; LoadCompleted = true;
    }

    private async Task LoadDataInternalAsync(int secondsToRefresh, bool shouldFetchFromService)
    {
        try
        {
            // Skips only when a service fetch is asked for, the task is already in memory, and the
            // last refresh is younger than the window. With the Retry window of 1 second, a load 5
            // seconds after the last one goes ahead.
            if (shouldFetchFromService && _isTaskIdInMemory && !NeedsToRefresh(TimeSpan.FromSeconds(secondsToRefresh))) return;
            
            _scheduleTaskDetailItem = await _scheduleRepository.GetScheduleTaskDetails(_selectedScheduleTaskItem.TaskId, _selectedScheduleTaskItem.ProjectId, shouldFetchFromService, true);
            // Needs the sequence number from the detail call above, so the two calls must run in
            // this order.
            _closestScheduleTaskItem = await _scheduleRepository.GetClosestScheduleTask(_selectedScheduleTaskItem.ProjectId, _scheduleTaskDetailItem.SequenceNumber, shouldFetchFromService, true);
            IsScheduleInDraftMode = _scheduleTaskDetailItem.IsScheduleInDraftMode;
            // Edit rights need three things: the project is not archived, the user has the update
            // permission, and the schedule is not in draft.
            CanEditScheduleTask = (_scheduleTaskDetailItem.ProjectStatus != ProjectStatus.ProjectArchived
                && _scheduleTaskDetailItem.CanUpdateSchedulePermission && !IsScheduleInDraftMode);
            // Edit rights imply complete rights. Without them, the complete permission is checked
            // under the same archive and draft conditions.
            if (CanEditScheduleTask)
                CanMarkScheduleTasksComplete = true;
            else
            {
                CanMarkScheduleTasksComplete = (_scheduleTaskDetailItem.ProjectStatus != ProjectStatus.ProjectArchived
                    && _scheduleTaskDetailItem.CanMarkScheduleTasksCompletePermission && !IsScheduleInDraftMode);
            }
            // The bound values are filled before the refresh time is stamped. A failure above
            // leaves LastRefreshTime unchanged, so the next load is not skipped.
            SetUIElements();
            ShowErrorScreen = false;
            LastRefreshTime = DateTime.UtcNow;
            _isTaskIdInMemory = true;
            IsScheduleTaskDetailsVisible = true;
            
        }
        catch(Exception ex)
        {
            // On failure the details are hidden and both rights are revoked, so the slider and the
            // complete button save nothing.
            IsScheduleTaskDetailsVisible = false;
            TaskName = string.Empty;
            CanEditScheduleTask = false;
            CanMarkScheduleTasksComplete = false;
            ErrorHappened(ex);
        }
    }

    /// <summary>
    /// Resets every bound value to empty, zero or false. The await keeps the async signature
    /// without doing any work.
    /// </summary>
    private async Task ResetUIAsync()
    {
        PublicNote = string.Empty;
        PrivateNote = string.Empty;
        IsLatestCommentVisible = false;
        ViewCommentsText = string.Empty;
        LatestComment = null;
        _selectedScheduleTaskItem = null;
        ScheduleTaskPredecessorDisplayList.Clear();
        CanEditScheduleTask = false;
        CanMarkScheduleTasksComplete = false;
        IsScheduleInDraftMode = false;
        TaskName = string.Empty;
        StartAndFinishDate = string.Empty;
        WorkDays = 0;
        IsUpdateTaskInProgress = false;
        PercentComplete = 0;
        await Task.CompletedTask;    
    }

    /// <summary>
    /// The button toggles the value before saving: below 100 it becomes 100, at 100 it becomes 0.
    /// The save is then logged as coming from the button.
    /// </summary>
    private async Task MarkTaskCompleteAsync()
    {
        await ModifyPercentageIfActionIsTriggeredFromButton();
        await UpdateScheduleTaskProgress(true);
    }

    private async Task UpdateScheduleTaskProgress(bool isFromButton)
    {
        // The value to restore if the save fails or throws.
        var percentBeforeSaving = _scheduleTaskDetailItem.PercentComplete;
        try
        {
            IsUpdateTaskInProgress = true;
            IsBusy = true;
            // Saves only with at least one of the two rights and a changed value. With 40 stored
            // and 40 on the slider, nothing is sent and only the busy flags change.
            if ((CanEditScheduleTask || CanMarkScheduleTasksComplete) && _scheduleTaskDetailItem.PercentComplete != PercentComplete)
            {
                // Written into the shared item before the request, which is why both failure paths
                // restore percentBeforeSaving.
                _scheduleTaskDetailItem.PercentComplete = PercentComplete;
                
                var request = new UpdateScheduleTaskItemRequest
                {
                    ProjectId = _selectedScheduleTaskItem.ProjectId,
                    ScheduleTask = _scheduleTaskDetailItem,
                    UpdateDependentTasks = false,
                    IsPublishScheduleRequired = false
                };

                // Sends the whole task with no dependent-task update and no publish.
                var result = await _scheduleService.UpdatePublishedScheduleTask(request);
                // A null result or a validation error goes to the rollback branch.
                if (result is not null && !result.ValidationError)
                {
                    _needRefresh = true;
                    _scheduleTaskDetailItem.PublishedDate = result.ScheduledTaskPublishedTime;
                    // The stored copy, which the details show first when they open again, takes
                    // the saved task from the service.
                    await _scheduleRepository.GetScheduleTaskDetails(_selectedScheduleTaskItem.TaskId, _selectedScheduleTaskItem.ProjectId);
                    // Tells the schedule tasks, tasks and calendar page models, with true, that
                    // this task changed.
                    NavigationHelper.SendDataToModel<INewScheduleTaskDetailsPageViewModel, INewScheduleTasksPageViewModel>(true);
                    NavigationHelper.SendDataToModel<INewScheduleTaskDetailsPageViewModel, ITasksPageViewModel>(true);
                    NavigationHelper.SendDataToModel<INewScheduleTaskDetailsPageViewModel, IScheduleCalendarPageViewModel>(true);
                    
                    // Reaching 100 gives a short vibration and an analytics event that names the
                    // slider or button as the source.
                    if (PercentComplete == 100)
                    {
                        _device.Vibrate(TimeSpan.FromMilliseconds(25));
                        LogEvent(isFromButton ? "Completing Schedule Task by Button" : "Completing Schedule Task by Slider");
                    }
                }
                else
                {
                    // Restores both the shown and the stored value, then shows the error and may
                    // reload.
                    PercentComplete = _scheduleTaskDetailItem.PercentComplete = percentBeforeSaving;
                    await HandleUpdateTaskValidationAsync(result);
                }
            }
        }
        catch (Exception ex)
        {
            ErrorHappened(ex);
            // The failure is reported, but the error screen flag stays off so the details remain
            // shown, and the user gets the generic save message instead.
            ShowErrorScreen = false;
            PercentComplete = _scheduleTaskDetailItem.PercentComplete = percentBeforeSaving;
            await HandleUpdateTaskValidationAsync(null);
        }
        finally
        {
            // Always cleared, including after an exception. The navigation methods check
            // IsUpdateTaskInProgress before doing anything.
            IsUpdateTaskInProgress = false;
            IsBusy = false;
        }
    }

    private async Task ModifyPercentageIfActionIsTriggeredFromButton()
    {
        // For example, 35 becomes 100, and 100 becomes 0.
        PercentComplete = PercentComplete < 100 ? 100 : 0;
        await Task.CompletedTask;
    }

    private async Task HandleOptionIconSelectedAsync()
    {
        try
        {
            // While a progress save runs, the options sheet is not shown.
            if (IsUpdateTaskInProgress) return;
            BlockExecutingAppearingCommand = true; //on Android when openning a bottom sheet, the OnAppearing is triggered twice, thus we prevent it using a property
            var result = await DisplayActionSheet(GetTranslation("ScheduleTaskOptionActionSheetTitle"), GetTranslation("EditDetails"), GetTranslation("AddPredecessorTask"),
                GetTranslation("AttachFile"), GetTranslation("AttachPhoto"));

            // The picked label is compared with the same translations used to build the sheet. A
            // cancel or dismiss result matches none of them, so nothing happens.
            if (result == GetTranslation("AttachPhoto"))
                await NavigateToMediaUploadPageAsync(MediaType.Image);            
            else if (result == GetTranslation("AttachFile"))
                await NavigateToMediaUploadPageAsync(MediaType.File);
            else if (result == GetTranslation("EditDetails"))
                await NavigateToAddEditScheduleTasksAsync();
            else if (result == GetTranslation("AddPredecessorTask"))
                 await NavigateToAddPredecessorAsync();
                  
            BlockExecutingAppearingCommand = false;
        }
        catch (Exception ex)
        {
            LogException(ex);
        }
    }

    /// <summary>
    /// If the page was opened modally, the modal is popped. Otherwise the app navigates to the
    /// schedule tasks page and removes the previous page.
    /// </summary>
    private async Task PopoutToScheduleTasksPageAsync()
    {
        if (Navigation.ModalStack.Any())
            await NavigationHelper.PopModalAsync();
        else
            await NavigationHelper.NavigateAndRemovePreviousAsync<INewScheduleTasksPageViewModel>(Navigation, ParentPageKey.NewDeadEndsPage);
    }

    private async Task NavigateToPhotoUploaderAsync()
    {
        if (IsUpdateTaskInProgress) return;
        // The default time stamp makes the next load with a service fetch run, so returning from
        // the uploader shows the new photos.
        LastRefreshTime = new DateTime();
        await NavigationHelper.NavigateAsync<IPhotoUploaderWebViewPageViewModel>(Navigation, ParentPage, true, _selectedScheduleTaskItem, false);
    }

    private async Task NavigateToAddPredecessorAsync()
    {
        if (IsUpdateTaskInProgress) return;

        // -1 as the selected task id goes with the loaded task as the task to edit.
        AddScheduleTaskBelowAndPredecessorDataTransfer dataTransfer = new()
        {
            ProjectId = _selectedScheduleTaskItem.ProjectId,
            SelectedTaskId = -1,
            ScheduleTaskItemToEdit = _scheduleTaskDetailItem
        };
        await NavigationHelper.NavigateAsync<INewAddScheduleTaskPredecessorPageViewModel>(Navigation, ParentPage, false, dataTransfer);
        
    }
    
    private async Task NavigateToEditPredecessorAsync(ScheduleTaskPredecessorListItemDisplayModel selectedPredecessor)
    {
        // Without edit rights (as Add predecessor) a predecessor is only shown.
        if (IsUpdateTaskInProgress || !CanEditScheduleTask) return;

        // First throws if the tapped row's id matches no predecessor in the loaded task.
        var predecessorToEdit =
            _scheduleTaskDetailItem.PredecessorList.First(x => x.PredecessorId == selectedPredecessor.ItemId);

        EditScheduleTaskPredecessorDataTransfer dataTransfer = new()
        {
            ScheduleTaskToEdit = _scheduleTaskDetailItem,
            PredecessorToAddEdit = predecessorToEdit,
            ProjectId = _selectedScheduleTaskItem.ProjectId
        };
        
        await NavigationHelper.NavigateAsync<INewEditScheduleTaskPredecessorPageViewModel>(Navigation, ParentPage, false, dataTransfer);
    }

    private async Task NavigateToAddEditScheduleTasksAsync()
    {
        if (IsUpdateTaskInProgress) return;

        // Passes the shared detail item, the closest task and whether a progress save happened
        // since the last load.
        AddEditScheduleTaskDataTransfer dataTransfer = new()
        {
            ScheduleTaskToEdit = _scheduleTaskDetailItem,
            ProjectId = _selectedScheduleTaskItem.ProjectId,
            ClosestScheduleTask = _closestScheduleTaskItem,
            NeedRefresh = _needRefresh
        };
        await NavigationHelper.NavigateAsync<IAddEditScheduleTaskPageViewModel>(Navigation, ParentPage, false, dataTransfer);
    }

    private async Task NavigateToConversationThreadAsync()
    {
        if (IsUpdateTaskInProgress) return;
        // The thread is keyed by the task id under the schedule task comment type, and the task
        // name is used as its title.
        ConversationThreadPageDataTransfer dataTransfer = new()
        {
            CType = CommentType.ScheduleTask, ProjectId = _selectedScheduleTaskItem.ProjectId, ThreadId = _selectedScheduleTaskItem.TaskId, ThreadName = _scheduleTaskDetailItem.TaskName
        };
        await NavigationHelper.NavigateAsync<IConversationThreadPageViewModel>(Navigation, dataTransfer);
    }

    private async Task NavigateToFileAttachmentInteractionAsync(ScheduleTaskDetailListItemDisplayModel model)
    {
        if (IsUpdateTaskInProgress || model == null) return;
        // Matched by file id. If nothing matches, fileAttachment is null and no case below
        // applies.
        var fileAttachment = _scheduleTaskDetailItem.FileAttachmentList.FirstOrDefault(c => c.UserFileOId == model.ItemId);
        switch (fileAttachment)
        {
            // 360-degree photos open in the dedicated viewer.
            case { IsPhoto: true, SpecialFileType: SpecialFileType.ThreeSixty }:
            {
                await NavigateTo360ViewerAsync(_selectedScheduleTaskItem.ProjectId, fileAttachment.UserFileOId, fileAttachment.SpecialFileType);
                break;
            }
            case not null:
            {
                // Other attachments open within a list of plain files only, newest upload first.
                // Files uploaded on days 1, 3 and 2 are ordered 3, 2, 1.
                var fileAttachmentList = _scheduleTaskDetailItem.FileAttachmentList
                    .OrderByDescending(c => c.UploadDate)
                    .Where(i => i.SpecialFileType == SpecialFileType.None).ToList();
                // If the tapped file has a special type other than 360 photo, it is filtered out
                // of the list and the index is -1.
                var fileAttachmentIndex = fileAttachmentList.FindIndex(c => c.UserFileOId == model.ItemId);
                
                await HandleFileAttachmentInteractionAsync((fileAttachmentIndex, fileAttachmentList), _fileDownloadService, _shareFileService);
                break;
            }
        }
    }

    /// <summary>
    /// A true bool from one of the three listed senders sets the default time stamp so the next
    /// load refetches. False, or any other sender, changes nothing.
    /// </summary>
    public override void ReceiveData<T>(object dataToReceive)
    {
        if ((typeof(T) == typeof(INewScheduleTasksPageViewModel) ||
             typeof(T) == typeof(IAddEditScheduleTaskPageViewModel) ||
             typeof(T) == typeof(IMessageBaseViewModel)) && dataToReceive is bool refresh)
            LastRefreshTime = refresh ? new DateTime() : LastRefreshTime;
    }

    /// <summary>
    /// Uploads started from this page are tied to this schedule task and project. When they
    /// succeed, they are added to the task.
    /// </summary>
    protected override MediaUploaderDataTransfer SetDataTransferPropertiesForFileUploads(
        MediaUploaderDataTransfer dataTransfer)
    {
        dataTransfer.SelectedFileAssociationType = MediaAssociationType.ScheduleTask;
        dataTransfer.ProjectId = _selectedScheduleTaskItem.ProjectId;
        dataTransfer.FilesUploadSuccessfullCallback= async newFileAttachments => await UpdateScheduleTaskItemWithUploadedFiles(newFileAttachments);
        return dataTransfer;
    }

    private async Task UpdateScheduleTaskItemWithUploadedFiles(List<FileAttachment> newlyUploadedFiles)
    {
        // Fetched before the try so the catch can show it.
        var defaultValidationErrorModel = _validationHelper.GetDefaultErrorMessage();
        try
        {
            // The new files are added to the shared item, then the whole task is sent with publish
            // required and no task-below id.
            _scheduleTaskDetailItem.FileAttachmentList.AddRange(newlyUploadedFiles);
            var request = new UpdateScheduleTaskItemRequest
            {
                ProjectId = _selectedScheduleTaskItem.ProjectId,
                ScheduleTask = _scheduleTaskDetailItem,
                UpdateDependentTasks = false,
                IsPublishScheduleRequired = true,
                AddTaskBelowOId = -1
            };

            var response = await _scheduleService.UpdatePublishedScheduleTask(request);
            // Only the first validation error code is shown.
            if (response.ValidationError)
            {
                var validationErrorModel = _validationHelper.GetSchedulingErrorMessage(response.ValidationErrorList.FirstOrDefault());
                await DisplayMessage(validationErrorModel.Title, validationErrorModel.Content);
            }
            else
            {
                // The default time stamp makes the next load refetch the task with its new files.
                LastRefreshTime = new DateTime();
            }
        }
        catch (Exception e)
        {
            await DisplayMessage(defaultValidationErrorModel.Title, defaultValidationErrorModel.Content);
            LogException(e);
        }

        await Task.CompletedTask;
    }

    private async Task HandleUpdateTaskValidationAsync(OperationResult result)
    {
        // A null result (the exception path) or the general exception code shows the generic save
        // message and returns without reloading.
        if(result == null || result.ValidationErrorList.Any(i => i == PresentationConstants.ErrorCodes.GeneralExceptionErrorCode))
        {
            await DisplayMessage(GetTranslation("Oops_Error_Title"), GetTranslation("Error_Saving_Schedule"));
            return;
        }

        // The draft error code shows no message, but a reload still follows. A list holding only
        // the draft code reloads silently.
        if (result.ValidationErrorList.All(i => i != PresentationConstants.ErrorCodes.ScheduleInDraftErrorCode))
        {
            var validationErrorModel = _validationHelper.GetSchedulingErrorMessage(result.ValidationErrorList.FirstOrDefault());
            await DisplayMessage(validationErrorModel.Title, validationErrorModel.Content);
        }

        // Reloads from the service with a one-second window, so the page shows the task as the
        // server now has it.
        await LoadDataAsync(1, true);
    }

    private void SetUIElements()
    {
        // The sequence number comes first, so task 12 named Framing shows as "12 Framing".
        TaskName = $"{_scheduleTaskDetailItem.SequenceNumber} {_scheduleTaskDetailItem.TaskName}";
        WorkDays = _scheduleTaskDetailItem.WorkDays;
        PercentComplete = _scheduleTaskDetailItem.PercentComplete;
        // When start and finish fall in different years, both dates are formatted with the year,
        // using the user's date format.
        var datesInDifferentYears = _scheduleTaskDetailItem.StartDate.Year != _scheduleTaskDetailItem.FinishDate.Year;
        StartAndFinishDate = _scheduleTaskDetailItem.StartDate.ToString(UserInfo.DateFormat, datesInDifferentYears) + " - "
                             + _scheduleTaskDetailItem.FinishDate.ToString(UserInfo.DateFormat, datesInDifferentYears);
        PublicNote = _scheduleTaskDetailItem.PublicNote;
        // Subprofessional users never get the private note; for them PrivateNote keeps its earlier
        // value.
        if (UserData.CurrentUserType != UserType.Subprofessional)
            PrivateNote = _scheduleTaskDetailItem.PrivateNote;
        IsLatestCommentVisible = _scheduleTaskDetailItem.CommentCount > 0;
        // Label plus the count in brackets, for example "(3)" when there are three comments.
        ViewCommentsText = $"{GetTranslation("ViewAddCommentsLabelText")} ({_scheduleTaskDetailItem.CommentCount})";
        BuildAssigneesDisplayList();
        BuildPredecessorDisplayList();
        // The base class builds the file and photo lists from the task's attachments.
        SetupFileAndPhotoDisplayList(_scheduleTaskDetailItem.FileAttachmentList, false, true);
        
        // The latest comment is used only when the comment count is above zero. It is marked as
        // the current user's when its author id matches the user's id.
        if (!IsLatestCommentVisible) return;
        _scheduleTaskDetailItem.LatestComment.IsCommentByCurrentUser = _scheduleTaskDetailItem.LatestComment.UserInfoData.UserOId == UserInfo.UserOId;
        LatestComment = _scheduleTaskDetailItem.LatestComment;
    }

    /// <summary>
    /// Rebuilds the assignee rows from the loaded task in place and sorts them by display name.
    /// </summary>
    private void BuildAssigneesDisplayList()
    {
        ScheduleTaskAssigneeDisplayList.Clear();
        // The confirmed icon is shown only for assignees who are not builders and are confirmed.
        // Builders never get it.
        ScheduleTaskAssigneeDisplayList.AddRange(_scheduleTaskDetailItem.TaskAssignmentList.OrderBy(x => x.DisplayName).Select(at =>
                                                     new ScheduleTaskDetailListItemDisplayModel
                                                     {
                                                         ItemType = GetTranslation("Assignees"),
                                                         PrimaryText = at.DisplayName,
                                                         MainImageSource = at.AssigneeThumbnail,
                                                         AvatarText = at.AvatarText,
                                                         IsSelected = false,
                                                         IsEmpty = false,
                                                         ItemId = at.AssigneeUserId,
                                                         AssigneeId = at.AssigneeOId,
                                                         RightImageSource = at.AssigneeType == UserType.Builder || !at.IsConfirmed ? string.Empty : "ic_confirmed.png"
                                                     }));
        OnPropertyChanged(nameof(ScheduleTaskAssigneeDisplayList));
    }
    
    /// <summary>
    /// Rebuilds the predecessor rows in place, ordered by the predecessor's sequence number.
    /// </summary>
    private void BuildPredecessorDisplayList()
    {
        ScheduleTaskPredecessorDisplayList.Clear();
        // The chevron text is empty for 0 percent and shows the percentage otherwise, for example
        // "60%". ItemId is the predecessor id that NavigateToEditPredecessorAsync looks up.
        ScheduleTaskPredecessorDisplayList.AddRange(_scheduleTaskDetailItem.PredecessorList.OrderBy(c=> c.FromSequenceNumber).Select(at =>
                                                     new ScheduleTaskPredecessorListItemDisplayModel
                                                     {
                                                         ItemType = GetTranslation("Predecessors"),
                                                         FirstLabelText = $"{at.FromSequenceNumber} - {at.FromTaskName}",
                                                         SecondLabelText = BuildPredecessorSpanString(at),
                                                         ThirdLabelText = BuildPredecessorDaySpanString(at),
                                                         ChevronText = at.PercentComplete == 0 ? string.Empty  : $"{at.PercentComplete}%",
                                                         ItemId = at.PredecessorId,
                                                         FinishDate = at.FromTaskFinishDate,
                                                         PercentComplete = at.PercentComplete
                                                     }));
        OnPropertyChanged(nameof(ScheduleTaskPredecessorDisplayList));
    }

    /// <summary>
    /// Uses the project's date format, not the user's. A task that starts and finishes on the same
    /// day shows a single date, otherwise a start - finish range.
    /// </summary>
    private string BuildPredecessorSpanString(ScheduleTaskPredecessor scheduleTaskPredecessor)
    {
        var datesInDifferentYears = scheduleTaskPredecessor.FromTaskStartDate.Year != scheduleTaskPredecessor.FromTaskFinishDate.Year;
        var startDateUnformatted = scheduleTaskPredecessor.FromTaskStartDate.ToString(_currentProjectHelper.ProjectDateFormat, datesInDifferentYears);

        if (scheduleTaskPredecessor.FromTaskStartDate.Date == scheduleTaskPredecessor.FromTaskFinishDate.Date)
            return startDateUnformatted;
        
        var finishDateUnformatted = scheduleTaskPredecessor.FromTaskFinishDate.ToString(_currentProjectHelper.ProjectDateFormat, datesInDifferentYears);
        return $"{startDateUnformatted} - {finishDateUnformatted}";
    }

    /// <summary>
    /// The day label is singular for 0 or 1 work days and plural above 1.
    /// </summary>
    private string BuildPredecessorDaySpanString(ScheduleTaskPredecessor scheduleTaskPredecessor)
    {
        var day = GetTranslation("Day");
        var workDays = scheduleTaskPredecessor.WorkDays;
        if (workDays > 1)
            day = GetTranslation("Days");

        // Unfinished predecessors due today read "Due Today". Overdue ones count days late,
        // rounded up, so a finish two days ago at 18:00 gives 1.25 days, shown as 2.
        if (scheduleTaskPredecessor.PercentComplete < 100)
        {
            if (scheduleTaskPredecessor.FromTaskFinishDate.Date == DateTime.Today.Date)
                return $"{GetTranslation("Due")} {GetTranslation("Today")}";
            if (scheduleTaskPredecessor.FromTaskFinishDate.Date < DateTime.Today.Date)
            {
                var lateDays = (int)Math.Ceiling((DateTime.Today - scheduleTaskPredecessor.FromTaskFinishDate).TotalDays);
                return $"{GetTranslation("Due")} {lateDays} {GetTranslation((lateDays > 1 ? "Days" : "Day")).ToLower()} {GetTranslation("Ago", false, true)}";
            }
        }
        // Finished predecessors, and unfinished ones due in the future, show their work days, for
        // example "3 Days".
        return $"{workDays} {day}";
    }

    /// <summary>
    /// Lets other code set the time stamp that the freshness check in LoadDataInternalAsync reads.
    /// </summary>
    public void SetLastRefreshTime(DateTime dateTime)
    {
        LastRefreshTime = dateTime;
    }
}
