/*
 * Backs a page that adds or edits one schedule task of a project. Navigation hands in an
 * AddEditScheduleTaskDataTransfer through TransferredData, which records the project and task ids
 * and decides whether the next Load reloads. LoadDataInternalAsync then fetches the project's work
 * days and holidays when needed and copies the task into bound properties. Dates change either
 * through a CalendarPageViewModel, whose FinishedSelectingDate event writes into the task copy, or
 * by recalculating the finish date from the typed work-day count; assignees and the "move below"
 * target come back from other pages through ReceiveData. SaveScheduleTaskAsync compares edited
 * values and assignees with the originals, sends one UpdateScheduleTaskItemRequest when anything
 * changed, signals related pages to refresh and then navigates away.
 */
using System.Windows.Input;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests.Projects;
using SyreRa.Core.Entities.Requests.Projects.Schedule;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Projects.Schedule;
using SyreRa.Core.Entities.Shared.TaskAssignments;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Constants;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.Schedule;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Shared;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Tasks;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.DisplayModels.Projects.ScheduleTasks;
using SyreRa.UI.Entities.Extensions;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks;
using SyreRa.UI.Entities.Interfaces.MainTabs.Tasks;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using SyreRa.UI.Entities.ViewModels;
using MvvmHelpers;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Schedule;

public class AddEditScheduleTaskPageViewModel : NavigatingViewModel, IAddEditScheduleTaskPageViewModel
{
    private readonly IAnalyticsService _analyticsService;
    private string _pageTitle;
    private string _moveAboveOrBelowLabelName;
    private string _moveAboveOrBelowTaskName;
    /// <summary>
    /// Turns true when a calendar pick moves the start or finish day or changes the work-day count,
    /// or at save time when WorkDays differs from the task copy. It counts as a task change, makes
    /// publishing required and gates dependent-task updates; only a new transfer or ResetUIAsync
    /// clears it.
    /// </summary>
    private bool _datesAreModified;
    private string _privateNotes;
    private string _publicNotes;
    private AddEditScheduleTaskDataTransfer _scheduleTaskDataTransfer;
    /// <summary>
    /// Holds the transfer's task object itself, so calendar picks and finish-date recalculation
    /// change its dates and work days in place, while names, notes and percent stay in the bound
    /// properties until save compares them.
    /// </summary>
    private ScheduleTaskDetailItem _scheduleTaskToEdit;
    private readonly IScheduleService _scheduleService;
    /// <summary>
    /// The task's assignments as loaded; every save diffs the current assignee list against it.
    /// </summary>
    private List<TaskAssignment> _originalAssignmentList;
    /// <summary>
    /// Rebuilt on every save by BuildUpdatedTaskAssignmentsToCompare: originals whose confirmation
    /// flipped, originals left as they were, and assignees not in the originals.
    /// </summary>
    private List<TaskAssignment> _updatedTaskAssignments;
    private List<TaskAssignment> _newlyAddedAssignments;
    private List<TaskAssignment> _unchangedAssignments;
    /// <summary>
    /// AssignmentOId values of original assignments no longer in the assignee list, filled by
    /// CheckIfTaskAssignmentsHaveChanged.
    /// </summary>
    private List<int> _assignmentsToDelete;
    private readonly IValidationHelper _validationHelper;
    private string _startDate;
    private string _finishDate;
    private string _taskName;
    /// <summary>
    /// Set only while a calendar page is open; the selection handler unsubscribes from it and
    /// clears it.
    /// </summary>
    private CalendarPageViewModel _calendarPageViewModel;
    private int _workDays;
    private int _projectId;
    private List<DateTime> _projectContractorHolidayList;
    private List<DayOfWeek> _projectWorkDays;
    private bool _isProjectIdInMemory;
    /// <summary>
    /// Set when a work-day edit begins; the next calendar request is then dropped once, and
    /// recalculating the finish date also clears it.
    /// </summary>
    private bool _shouldBlockCalendarNavigation;
    private int _percentComplete;
    /// <summary>
    /// PublishedTaskId of the task this one sits below. It starts as the transfer's closest task,
    /// so a different value at save time means the task is being moved.
    /// </summary>
    private int _taskBelowId;
    /// <summary>
    /// Task id of the last transfer, or -1 when the transfer had no task, used to force a reload
    /// when a different task arrives.
    /// </summary>
    private int _taskId;

    public AddEditScheduleTaskPageViewModel(IValidationHelper validationHelper,
                                            IScheduleService scheduleService,
                                            IAnalyticsService analyticsService,
                                            IMessageDialogService dialogService,
                                            IUserDataHelper userDataHelper,
                                            INavigationHelper navigationHelper)
        : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _scheduleService = scheduleService;
        _validationHelper = validationHelper;
        _analyticsService = analyticsService;
        _projectWorkDays = new List<DayOfWeek>();
        _projectContractorHolidayList = new List<DateTime>();
        _originalAssignmentList = new List<TaskAssignment>();
        _updatedTaskAssignments = new List<TaskAssignment>();
        _newlyAddedAssignments = new List<TaskAssignment>();
        _unchangedAssignments = new List<TaskAssignment>();
        _assignmentsToDelete = new List<int>();

        AssignedUsers = new ObservableRangeCollection<SelectableUserDisplayModel>();

        NavigateToEditAssignees = BaseCommand.FromTask(NavigateToEditAssigneesPageAsync);
        // Load reloads only once the shared refresh interval has passed; Retry passes one second,
        // so a retry after a failure reloads almost at once.
        Load = BaseCommand.FromTask(() => LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds));
        Retry = BaseCommand.FromTask(() => LoadDataAsync(1));
        SaveScheduleTask = BaseCommand.FromTask(SaveScheduleTaskAsync);
        EditingWorkDaysStarted = BaseCommand.FromTask(BlockNavigatingToCalendarWhileEditingWorkDaysAsync);
        ToggleAssigneeConfirmation = BaseCommand.FromTask<SelectableUserDisplayModel>(ToggleAssigneeConfirmationAsync);
        CalculateFinishDateBasedOnWorkDays = BaseCommand.FromTask(CalculateFinishDateBasedOnChangedWorkDaysAsync);
        // Both date rows open the same calendar flow; the flag tells the calendar and its result
        // handler which date is being picked.
        ModifyFinishDate = BaseCommand.FromTask((object _) => NavigateToCalendarPageAsync(false));
        ModifyStartDate = BaseCommand.FromTask((object _) => NavigateToCalendarPageAsync(true));
        NavigateToMoveScheduleTaskSequencePage = BaseCommand.FromTask(NavigateToMoveScheduleTaskBelowAsync);
    }

    protected override Task ClearModelData()
    {
        // Clearing the page also clears the cached work days and _projectId, so the next transfer
        // always refetches the work-day schedule.
        return ResetUIAsync();
    }

    public string MoveAboveOrBelowLabelName
    {
        get => _moveAboveOrBelowLabelName;
        set => SetProperty(ref _moveAboveOrBelowLabelName, value);
    }

    public string MoveAboveOrBelowTaskName
    {
        get => _moveAboveOrBelowTaskName;
        set => SetProperty(ref _moveAboveOrBelowTaskName, value);
    }

    public string PageTitle
    {
        get => _pageTitle;
        set => SetProperty(ref _pageTitle, value);
    }

    private bool _isDoneToolBarItemVisible;

    public bool IsDoneToolBarItemVisible
    {
        get => _isDoneToolBarItemVisible;
        set => SetProperty(ref _isDoneToolBarItemVisible, value);
    }

    private bool _isAssigneeListEmpty;

    public bool IsAssigneeListEmpty
    {
        get => _isAssigneeListEmpty;
        set => SetProperty(ref _isAssigneeListEmpty, value);
    }

    private bool _isMoveBelowRowVisible;

    public bool IsMoveBelowRowVisible
    {
        get => _isMoveBelowRowVisible;
        set => SetProperty(ref _isMoveBelowRowVisible, value);
    }

    public string FinishDate
    {
        get => _finishDate;
        set => SetProperty(ref _finishDate, value);
    }

    public ICommand NavigateToEditAssignees { get; }

    #region Properties

    public string PrivateNotes
    {
        get => _privateNotes;
        set => SetProperty(ref _privateNotes, value);
    }

    public string PublicNotes
    {
        get => _publicNotes;
        set => SetProperty(ref _publicNotes, value);
    }

    public int PercentComplete
    {
        get => _percentComplete;
        set => SetProperty(ref _percentComplete, value);
    }

    public ICommand SaveScheduleTask { get; }

    public string StartDate
    {
        get => _startDate;
        set => SetProperty(ref _startDate, value);
    }

    public string TaskName
    {
        get => _taskName;
        set => SetProperty(ref _taskName, value);
    }

    public ICommand ToggleAssigneeConfirmation { get; }

    public ICommand ModifyFinishDate { get; }

    public ICommand ModifyStartDate { get; }

    private bool _isUpdateDependentTasksSwitchVisible;

    public bool IsUpdateDependentTaskSwitchVisible
    {
        get => _isUpdateDependentTasksSwitchVisible;
        set => SetProperty(ref _isUpdateDependentTasksSwitchVisible, value);
    }

    public ICommand EditingWorkDaysStarted { get; }

    public ICommand NavigateToMoveScheduleTaskSequencePage { get; }

    #endregion

    /// <summary>
    /// When there are no assignees, this holds a single placeholder item with IsEmpty set; code
    /// that reads real assignees filters it out.
    /// </summary>
    public ObservableRangeCollection<SelectableUserDisplayModel> AssignedUsers { get; set; }

    private bool _canEditScheduleTask;

    public bool CanEditScheduleTask
    {
        get => _canEditScheduleTask;
        set => SetProperty(ref _canEditScheduleTask, value);
    }

    public int WorkDays
    {
        get => _workDays;
        set => SetProperty(ref _workDays, value);
    }

    public ICommand CalculateFinishDateBasedOnWorkDays { get; }

    private bool _shouldUpdateDependentTasks;

    public bool ShouldUpdateDependentTasks
    {
        get => _shouldUpdateDependentTasks;
        set => SetProperty(ref _shouldUpdateDependentTasks, value);
    }

    public override object TransferredData
    {
        set
        {
            // Any other payload type is ignored and leaves the current state untouched.
            if (value is not AddEditScheduleTaskDataTransfer addEditScheduleTaskDataTransfer) return;

            _datesAreModified = false;
            _scheduleTaskDataTransfer = addEditScheduleTaskDataTransfer;
            // This must be read before _projectId is overwritten. When the same project comes
            // back with its work days fetched, the cached work days and holidays are kept and
            // LoadDataInternalAsync does not fetch them again.
            _isProjectIdInMemory = _projectId == addEditScheduleTaskDataTransfer.ProjectId && _projectWorkDays.Any();
            _projectId = _scheduleTaskDataTransfer.ProjectId;

            // A transfer with no task to edit records -1 as its task id.
            var taskId = _scheduleTaskDataTransfer.ScheduleTaskToEdit?.TaskId ?? -1;
            if (_scheduleTaskDataTransfer.NeedRefresh || _taskId != taskId)
            {
                // Resetting the refresh time to DateTime.MinValue makes the next load's refresh
                // check see the oldest possible time, e.g. when task 5 was shown and task 7 now
                // arrives.
                LastRefreshTime = DateTime.MinValue;
            }

            _taskId = taskId;

            PageTitle = _scheduleTaskDataTransfer.IsFromAddNewTask
                            ? GetTranslation("AddScheduleTask")
                            : GetTranslation("EditScheduleTask");
        }
    }

    #region Private Methods

    private async Task LoadDataAsync(int secondsToRefresh)
    {
        // LoadDataInternalAsync catches the fetch's exceptions, so both flags are restored after a
        // failed load too.
        IsBusy = true;
        LoadCompleted = false;
        await LoadDataInternalAsync(secondsToRefresh);
        IsBusy = false;
        LoadCompleted = true;
    }

    private async Task LoadDataInternalAsync(int secondsToRefresh)
    {
        try
        {
            // Inside the refresh interval nothing is fetched and the bound values already on
            // screen stay as they are.
            if (NeedsToRefresh(TimeSpan.FromSeconds(secondsToRefresh)) is false) return;

            // The work-day schedule depends only on the project. It is fetched only when the
            // project id changed, or when the cached work days are empty (cleared by ResetUIAsync,
            // or never fetched because the last load failed).
            if (_isProjectIdInMemory is false)
            {
                var workDaySchedule = await _scheduleService.GetProjectWorkDaySchedule(_projectId);
                _projectContractorHolidayList = workDaySchedule.ContractorHolidayList;
                _projectWorkDays = workDaySchedule.ProjectWorkDays;
            }

            // SetUIElementsToEdit logs and swallows its own exceptions, so a failure while copying
            // the task still ends in a load that counts as complete.
            SetUIElementsToEdit();
            IsDoneToolBarItemVisible = true;
            LastRefreshTime = DateTime.UtcNow;
            ShowErrorScreen = false;
        }
        catch (Exception ex)
        {
            // LastRefreshTime is not updated here, so the next Load or Retry tries again; the Done
            // toolbar item stays hidden until a load succeeds.
            IsDoneToolBarItemVisible = false;
            ErrorHappened(ex);
        }
    }

    /// <summary>
    /// Runs when a work-day edit begins; CalculateFinishDateBasedOnChangedWorkDaysAsync or the
    /// first dropped calendar request clears the flag again.
    /// </summary>
    private async Task BlockNavigatingToCalendarWhileEditingWorkDaysAsync()
    {
        _shouldBlockCalendarNavigation = true;
        await Task.CompletedTask;
    }

    private async Task NavigateToMoveScheduleTaskBelowAsync()
    {
        // Needs a loaded task, since the selected id comes from _scheduleTaskToEdit.
        var transferDataToSend = new MoveScheduleTaskSequenceDataTransfer
        {
            ProjectId = _projectId,
            SelectedTaskId = _scheduleTaskToEdit.TaskId
        };

        await NavigationHelper.NavigateAsync<IMoveScheduleTaskSequencePageViewModel>(Navigation, ParentPage, false, transferDataToSend, true);
    }

    private async Task NavigateToEditAssigneesPageAsync()
    {
        List<SelectableUserDisplayModel> usersToPass = new List<SelectableUserDisplayModel>();

        // The placeholder item is excluded; the other page gets a new list holding the same item
        // objects, and sends its result back through ReceiveData.
        usersToPass.AddRange(AssignedUsers.Where(c => !c.IsEmpty).ToList());

        await NavigationHelper.NavigateAsync<IEditScheduleTaskAssigneesPageViewModel>(Navigation, ParentPage, false, usersToPass, false);
    }

    private async Task NavigateToCalendarPageAsync(bool isStartDateSelectionInProgress)
    {
        // One calendar request following a work-day edit is dropped and clears the flag, so the
        // next tap opens the calendar normally.
        if (_shouldBlockCalendarNavigation)
        {
            _shouldBlockCalendarNavigation = false;
            return;
        }
        // A fresh calendar view model is made per request and subscribed here; the handler
        // unsubscribes, so subscriptions do not pile up across picks.
        _calendarPageViewModel = new CalendarPageViewModel(GetCalendarDataTransfer(isStartDateSelectionInProgress))
            {
                IsStartDateSelectionInProgress = isStartDateSelectionInProgress
            };
        _calendarPageViewModel.FinishedSelectingDate += CalendarViewModel_FinishedSelectingDate;

        await NavigationHelper.NavigateToReadOnlyPageAsync(Navigation, _calendarPageViewModel);
    }

    /// <summary>
    /// In start-date mode the calendar reports both new dates; in finish-date mode the picked day
    /// arrives in selectedStartDate, which this handler treats as the new finish date.
    /// </summary>
    private void CalendarViewModel_FinishedSelectingDate(object sender,
                                                         (bool isStartDateSelectionInProgress, DateTime? selectedStartDate, DateTime? selectedFinishDate, int workDays) e)
    {
        _calendarPageViewModel.FinishedSelectingDate -= CalendarViewModel_FinishedSelectingDate;
        var startDateBeforeChanges = _scheduleTaskToEdit.StartDate.Date;
        var finishDateBeforeChanges = _scheduleTaskToEdit.FinishDate.Date;

        // When either date is missing nothing changes apart from releasing the calendar view
        // model.
        if (e.selectedStartDate.HasValue && e.selectedFinishDate.HasValue)
        {
            int newWorkDay = 0;
            if (e.isStartDateSelectionInProgress)
            {
                // A task with zero work days keeps zero when its start date moves. Otherwise the
                // count shown (typed or stored) is kept if the start day itself did not change, and
                // the calendar's count is used if it did.
                if (_scheduleTaskToEdit.WorkDays != 0)
                {
                    // Example: a 5-day task starting Monday the 3rd; picking the 3rd again keeps
                    // the shown count even if typed as 7, while picking the 10th takes the
                    // calendar's count.
                    newWorkDay = _scheduleTaskToEdit.StartDate.Date == e.selectedStartDate.Value.Date ? WorkDays : e.workDays;
                }

                _scheduleTaskToEdit.StartDate = e.selectedStartDate.Value;
                _scheduleTaskToEdit.FinishDate = e.selectedFinishDate.Value;
                StartDate = e.selectedStartDate.Value.ToString(UserInfo.DateFormat, true);
                FinishDate = e.selectedFinishDate.Value.ToString(UserInfo.DateFormat, true);
                _datesAreModified |= startDateBeforeChanges != _scheduleTaskToEdit.StartDate.Date
                                     || finishDateBeforeChanges != _scheduleTaskToEdit.FinishDate.Date;
            }
            else
            {
                // The new finish day is compared with the current finish day. If it is unchanged,
                // the work-day count shown is kept.
                newWorkDay = _scheduleTaskToEdit.FinishDate.Date == e.selectedStartDate.Value.Date
                                 ? WorkDays
                                 : e.workDays;
                // Only the finish date moves here; the start date of the task copy stays as loaded
                // or as last picked.
                _scheduleTaskToEdit.FinishDate = e.selectedStartDate.Value;
                FinishDate = e.selectedStartDate.Value.ToString(UserInfo.DateFormat, true);
                _datesAreModified |= finishDateBeforeChanges != _scheduleTaskToEdit.FinishDate.Date;
            }
            // The task copy and the bound property are set together, so a typed count the copy
            // did not have yet is flagged here.
            _datesAreModified |= _scheduleTaskToEdit.WorkDays != newWorkDay;
            _scheduleTaskToEdit.WorkDays = WorkDays = newWorkDay;
        }

        // Releasing the reference makes the next date request build a new calendar.
        _calendarPageViewModel = null;
    }

    private async Task SaveScheduleTaskAsync()
    {
        try
        {
            IsBusy = true;

            // A blank name stops the save with a message; the finally block still clears IsBusy.
            if (TaskName.IsBlank())
            {
                await DisplayMessage(GetTranslation("Oops_Error_Title"),
                    GetTranslation("ScheduleTaskNameRequiredMessage"));
                return;
            }

            // Folds a typed work-day count that no calendar pick recorded into the date flag, so
            // it also counts toward publishing and dependent-task updates.
            _datesAreModified = _datesAreModified || _scheduleTaskToEdit.WorkDays != WorkDays;
            // Must run before BuildScheduleTaskToUpdate, which reads the assignment lists this
            // call fills.
            var shouldUpdateAssignments = CheckIfTaskAssignmentsHaveChanged();
            // An update is sent for a new task, a moved task, any changed field or date, or any
            // assignee change; with none of these the page just pops.
            var shouldCallUpdateService = (_scheduleTaskDataTransfer.IsFromAddNewTask
                                           || _taskBelowId != _scheduleTaskDataTransfer.ClosestScheduleTask.PublishedTaskId
                                           || CheckIfScheduleTaskHasChanged())
                                          || shouldUpdateAssignments;

            if (shouldCallUpdateService)
            {
                // build updated task item.
                var scheduleTaskDetailItemToUpdate = BuildScheduleTaskToUpdate();

                // Same as the update condition except that name, note and percent edits alone do
                // not need publishing. Example: changing only the public note sends the update
                // with IsPublishScheduleRequired false.
                bool isPublishScheduleRequired = (_scheduleTaskDataTransfer.IsFromAddNewTask
                                                  || _taskBelowId != _scheduleTaskDataTransfer.ClosestScheduleTask.PublishedTaskId
                                                  || _datesAreModified)
                                                 || shouldUpdateAssignments;

                // Dependent tasks are updated only when the switch is on and a date or the
                // work-day count actually changed.
                var updateDependentTasks = ShouldUpdateDependentTasks && _datesAreModified;

                var request = new UpdateScheduleTaskItemRequest
                            {
                                ProjectId = _projectId,
                                ScheduleTask = scheduleTaskDetailItemToUpdate,
                                UpdateDependentTasks = updateDependentTasks,
                                IsPublishScheduleRequired = isPublishScheduleRequired,
                                AddTaskBelowOId = _taskBelowId
                            };

                var result = await _scheduleService.UpdatePublishedScheduleTask(request);

                // A missing result or the general exception code shows the save error and keeps
                // the user on the page with edits intact.
                if (result is null || result.ValidationErrorList.Any(i => i == PresentationConstants.ErrorCodes.GeneralExceptionErrorCode))
                {
                    await DisplayErrorAlert();
                    return;
                }

                // Other validation errors show the first error's message, but the flow continues:
                // related pages are refreshed and this page is left.
                if (result.ValidationError)
                {
                    var validationErrorModel = _validationHelper
                                                .GetSchedulingErrorMessage(result.ValidationErrorList.FirstOrDefault());
                    await DisplayMessage(validationErrorModel.Title, validationErrorModel.Content);
                }

                SendRefreshSignalToScheduleTaskPages();

                // Tells the schedule calendar page the saved start date, paired with true.
                var scheduleCalendarStartDateToNavigateTo = new Tuple<DateTime, bool>(
                    scheduleTaskDetailItemToUpdate.StartDate,
                    true);
                NavigationHelper.SendDataToModel<IAddEditScheduleTaskPageViewModel, IScheduleCalendarPageViewModel>(
                    scheduleCalendarStartDateToNavigateTo);

                // A new task saved without validation errors replaces this page with its details
                // page, so the pop below is skipped.
                if (result.ValidationError is false && _scheduleTaskDataTransfer.IsFromAddNewTask)
                {
                    await NavigateToScheduleTaskDetailsAsync(result.ItemId);
                    return;
                }

                // Edits, and new tasks that returned a validation error, signal the details page
                // under the same parent before this page pops.
                NavigationHelper.SendDataToModel<IAddEditScheduleTaskPageViewModel, INewScheduleTaskDetailsPageViewModel>(
                    true,
                    ParentPage);
            }

            // Also reached when nothing changed, so pressing Done without edits just leaves the
            // page.
            await NavigationHelper.PopAsync(Navigation);
        }
        catch (Exception ex)
        {
            ErrorHappened(ex);
            // ErrorHappened runs first, then the error screen is turned off so the failure shows
            // only as an alert and the user can retry the save.
            ShowErrorScreen = false;
            await DisplayErrorAlert();
        }
        finally
        {
            IsBusy = false;
        }
    }

    private void SendRefreshSignalToScheduleTaskPages()
    {
        // Four refresh signals go out; the move-sequence page gets one for each parent, tasks and
        // schedule.
        NavigationHelper.SendDataToModel<IAddEditScheduleTaskPageViewModel, INewScheduleTasksPageViewModel>(true);
        NavigationHelper.SendDataToModel<IAddEditScheduleTaskPageViewModel, ITasksPageViewModel>(true);

        NavigationHelper.SendDataToModel<IAddEditScheduleTaskPageViewModel, IMoveScheduleTaskSequencePageViewModel>(true,
                                                                                                                    ParentPageKey.Tasks);
        NavigationHelper.SendDataToModel<IAddEditScheduleTaskPageViewModel, IMoveScheduleTaskSequencePageViewModel>(true,
                                                                                                                    ParentPageKey.Schedule);
    }

    private async Task NavigateToScheduleTaskDetailsAsync(int itemId)
    {
        var taskDetailsDataTransfer = new TaskItemDetailDataTransfer
        {
            TaskId = itemId,
            TaskItemType = ItemType.ScheduleTask,
            ProjectId = _projectId
        };

        // The details page is shown modally and this page is removed from the stack, so going back
        // does not return to the add form.
        await NavigationHelper.NavigateModalAndRemovePreviousAsync<INewScheduleTaskDetailsPageViewModel>(Navigation, ParentPage, taskDetailsDataTransfer);
    }

    private async Task CalculateFinishDateBasedOnChangedWorkDaysAsync()
    {
        // The start date counts as work day one whether or not it is a work day. Example: start
        // Monday, Monday to Friday work days, no holidays, WorkDays 3: Tuesday makes 2, Wednesday
        // makes 3, so the finish is Wednesday.
        DateTime finalFinishDate = _scheduleTaskToEdit.StartDate;
        await Task.Run(() =>
        {
            // With WorkDays of 1, 0 or less the finish date becomes the start date.
            if (WorkDays > 0)
            {
                int count = 1;
                while (count != WorkDays)
                {
                    finalFinishDate = finalFinishDate.AddDays(1);
                    if (IsWorkDateValidForContractor(finalFinishDate))
                    {
                        count++;
                    }
                }
            }

            // This path leaves _datesAreModified alone; save catches the change by comparing
            // WorkDays with the task copy's count.
            _scheduleTaskToEdit.FinishDate = finalFinishDate;
            FinishDate = finalFinishDate.ToString(UserInfo.DateFormat, true);
        });
        // The work-day edit is over, so calendar requests open normally again.
        _shouldBlockCalendarNavigation = false;
        await Task.CompletedTask;
    }

    /// <summary>
    ///     Returns whether the date falls on a project work day and is not a contractor holiday.
    /// </summary>
    private bool IsWorkDateValidForContractor(DateTime inputDate)
    {
        // The time of day is dropped so the weekday test and the holiday lookup compare whole
        // days.
        inputDate = inputDate.Date;

        return _projectWorkDays.Contains(inputDate.DayOfWeek) && !_projectContractorHolidayList.Contains(inputDate);
    }

    private bool CheckIfTaskAssignmentsHaveChanged()
    {
        BuildUpdatedTaskAssignmentsToCompare();
        // First pass: originals whose user id is in none of the updated assignments.
        var assignmentsToBeDeleted = _originalAssignmentList
                                .Where(u => _updatedTaskAssignments.All(d => u.AssigneeUserId != d.AssigneeUserId)).ToList();

        // Second pass keeps only those also absent from the unchanged ones. Example: originals A
        // and B, list now B unchanged plus new C: A alone is left to delete.
        assignmentsToBeDeleted = assignmentsToBeDeleted.Where(u => _unchangedAssignments.All(d => u.AssigneeUserId != d.AssigneeUserId))
                                                       .ToList();

        _assignmentsToDelete = assignmentsToBeDeleted?.Select(x => x.AssignmentOId).ToList() ?? new List<int>();

        // True when any assignment is to be deleted, updated or added.
        return _assignmentsToDelete.Any() || _updatedTaskAssignments.Any() || _newlyAddedAssignments.Any();
    }

    private void BuildUpdatedTaskAssignmentsToCompare()
    {
        _updatedTaskAssignments.Clear();
        _newlyAddedAssignments.Clear();
        _unchangedAssignments.Clear();

        // The placeholder item is skipped, so an empty list marks every original as deleted.
        foreach (var displayModel in AssignedUsers.Where(c => !c.IsEmpty).ToList())
        {
            // The current list is matched to the originals by AssigneeOId.
            var assignment = _originalAssignmentList.FirstOrDefault(assignment => assignment.AssigneeOId == displayModel.AssigneeId);
            var isAssigneeConfirmed = displayModel.ConfirmationType is ScheduleTaskAssigneeConfirmationType.Confirmed;

            if (assignment is not null)
            {
                // Assignees of type None count as unchanged whatever their confirmation type, so
                // toggling them never produces an update.
                if (assignment.IsConfirmed == isAssigneeConfirmed || assignment.AssigneeType == UserType.None)
                {
                    _unchangedAssignments.Add(assignment);
                    continue;
                }

                _updatedTaskAssignments.Add(BuildUpdatedTaskAssignment(assignment, isAssigneeConfirmed));
                continue;
            }

            // Anyone not found among the originals is a new assignment.
            _newlyAddedAssignments.Add(BuildNewTaskAssignment(displayModel, isAssigneeConfirmed));
        }
    }

    private TaskAssignment BuildNewTaskAssignment(SelectableUserDisplayModel displayModel, bool isAssigneeConfirmed)
    {
        var newAssignment = new TaskAssignment
                          {
                              AssignmentOId = -1,
                              AssigneeType = displayModel.ConfirmationType == ScheduleTaskAssigneeConfirmationType.None
                                                 ? UserType.None
                                                 : UserType.Company,
                              AssigneeUserId = displayModel.TypeId,
                              TaskId = _scheduleTaskToEdit.TaskId,
                              AssigneeOId = displayModel.AssigneeId,
                              AssigneeThumbnail = displayModel.ThumbnailUrl,
                              AvatarText = displayModel.AvatarText,
                              DisplayName = displayModel.Description
                          };

        SetConfirmationPropertiesToAssignment(newAssignment, isAssigneeConfirmed);

        return newAssignment;
    }

    /// <summary>
    /// Copies the original field by field into a new object, so the loaded list stays as it was;
    /// the confirmation stamp is then set fresh.
    /// </summary>
    private TaskAssignment BuildUpdatedTaskAssignment(TaskAssignment assignment, bool isConfirmed)
    {
        var updatedAssignment = new TaskAssignment
                              {
                                  AssigneeUserId = assignment.AssigneeUserId,
                                  AssigneeOId = assignment.AssigneeOId,
                                  AssigneeThumbnail = assignment.AssigneeThumbnail,
                                  AssigneeType = assignment.AssigneeType,
                                  AssignmentOId = assignment.AssignmentOId,
                                  AvatarText = assignment.AvatarText,
                                  DisplayName = assignment.DisplayName,
                                  TaskId = _scheduleTaskToEdit.TaskId
                              };

        SetConfirmationPropertiesToAssignment(updatedAssignment, isConfirmed);

        return updatedAssignment;
    }

    private void SetConfirmationPropertiesToAssignment(TaskAssignment assignment, bool isConfirmed)
    {
        assignment.IsConfirmed = isConfirmed;

        // Confirming stamps local time and the current user; unconfirming sets MinDateValue, -1
        // and Unknown.
        if (isConfirmed)
        {
            assignment.ConfirmationDateTime = DateTime.Now;
            assignment.ConfirmedByType = UserInfo.CoConUserType;
            assignment.ConfirmedByOId = UserInfo.UserOId;
        }
        else
        {
            assignment.ConfirmationDateTime = GlobalAppConstants.MinDateValue;
            assignment.ConfirmedByOId = -1;
            assignment.ConfirmedByType = UserType.Unknown;
        }
    }

    private void SetAssigneesList(List<SelectableUserDisplayModel> assigneeList)
    {
        // The passed list is changed too: a placeholder item is added to it when it is empty.
        IsAssigneeListEmpty = !assigneeList.Any();

        if (IsAssigneeListEmpty)
        {
            assigneeList.Add(new SelectableUserDisplayModel
                           {
                               ItemType = GetTranslation("Assignees"),
                               EmptyPlaceHolderText = GetTranslation("NoAssignees"),
                               IsEmpty = true
                           });
            IsAssigneeListEmpty = true;
        }

        // ReplaceRange swaps the whole content of the bound collection at once.
        AssignedUsers.ReplaceRange(assigneeList);
    }

    private void SetUIElementsToEdit()
    {
        try
        {
            // Starting at the closest task makes save treat any different value from ReceiveData
            // as a move.
            _taskBelowId = _scheduleTaskDataTransfer.ClosestScheduleTask.PublishedTaskId;
            _scheduleTaskToEdit = _scheduleTaskDataTransfer.ScheduleTaskToEdit;

            CanEditScheduleTask = _scheduleTaskDataTransfer.ScheduleTaskToEdit.CanUpdateSchedulePermission;
            IsAssigneeListEmpty = false;

            // The move-below row is hidden for the task with sequence number 1.
            IsMoveBelowRowVisible = _scheduleTaskToEdit.SequenceNumber != 1;
            MoveAboveOrBelowTaskName = $"{_scheduleTaskDataTransfer.ClosestScheduleTask.SequenceNumber} {_scheduleTaskDataTransfer.ClosestScheduleTask.Name}";
            MoveAboveOrBelowLabelName = _scheduleTaskDataTransfer.IsFromAddNewTask
                                                ? GetTranslation("AddBelow")
                                                : GetTranslation("MoveBelow");

            IsUpdateDependentTaskSwitchVisible = !_scheduleTaskDataTransfer.IsFromAddNewTask;
            // The dependent-task switch is turned back on at every load.
            ShouldUpdateDependentTasks = true;

            // A null assignment list becomes empty, so the save diff and the assignee list need no
            // null checks.
            _originalAssignmentList = _scheduleTaskToEdit.TaskAssignmentList ?? new List<TaskAssignment>();
            StartDate = _scheduleTaskToEdit.StartDate.ToString(UserInfo.DateFormat, true);
            FinishDate = _scheduleTaskToEdit.FinishDate.ToString(UserInfo.DateFormat, true);

            var selectableUserDisplayModels = _originalAssignmentList
                                              .OrderBy(user => user.DisplayName)
                                              .Select(user => user.GetSelectableUserDisplayModel(true));

            SetAssigneesList(selectableUserDisplayModels.ToList());

            PublicNotes = _scheduleTaskToEdit.PublicNote;
            PrivateNotes = _scheduleTaskToEdit.PrivateNote;
            WorkDays = _scheduleTaskToEdit.WorkDays;
            TaskName = _scheduleTaskToEdit.TaskName;
            PercentComplete = _scheduleTaskToEdit.PercentComplete;

            OnPropertyChanged(nameof(IsMoveBelowRowVisible));
        }
        catch (Exception ex)
        {
            // Failures are only logged, so part of the fields may stay at their previous values
            // while the load still counts as successful.
            _analyticsService.LogException(ex);
        }
    }

    private async Task ToggleAssigneeConfirmationAsync(SelectableUserDisplayModel assignedUser)
    {
        if (CanEditScheduleTask == false) return;

        // Finds the shown item by TypeId and changes it in place; the new state becomes an
        // assignment update only when save diffs the list.
        var currentUser = AssignedUsers.First(user => user.TypeId == assignedUser.TypeId);

        // Only Unconfirmed and Confirmed swap with each other. Any other confirmation type is left as
        // it is.
        if (currentUser is not null) currentUser.ConfirmationType = currentUser.ConfirmationType switch
                                {
                                    ScheduleTaskAssigneeConfirmationType.Unconfirmed => ScheduleTaskAssigneeConfirmationType.Confirmed, ScheduleTaskAssigneeConfirmationType.Confirmed => ScheduleTaskAssigneeConfirmationType.Unconfirmed, _ => currentUser.ConfirmationType
                                };

        await Task.CompletedTask;
    }

    private ScheduleTaskDetailItem BuildScheduleTaskToUpdate()
    {
        var taskAssignmentList = new List<TaskAssignment>();

        // With only the placeholder shown an empty list is sent; otherwise the list omits
        // assignments marked for deletion.
        if (!IsAssigneeListEmpty)
        {
            taskAssignmentList.AddRange(_unchangedAssignments);
            taskAssignmentList.AddRange(_updatedTaskAssignments);
            taskAssignmentList.AddRange(_newlyAddedAssignments);
        }

        // Notes and name are trimmed; dates come from the task copy, not from the formatted
        // strings.
        var scheduleDetailItemToUpdate = new ScheduleTaskDetailItem
                                       {
                                           PrivateNote = PrivateNotes.Trim(),
                                           PublicNote = PublicNotes.Trim(),
                                           TaskId = _scheduleTaskToEdit.TaskId,
                                           TaskName = TaskName.Trim(),
                                           StartDate = _scheduleTaskToEdit.StartDate,
                                           FinishDate = _scheduleTaskToEdit.FinishDate,
                                           WorkDays = WorkDays,
                                           PercentComplete = PercentComplete,
                                           TaskAssignmentList = taskAssignmentList,
                                           PredecessorList = _scheduleTaskToEdit.PredecessorList
                                                          ?? new List<ScheduleTaskPredecessor>(),
                                           PublishedDate = _scheduleTaskToEdit.PublishedDate,
                                           SequenceNumber = _scheduleTaskToEdit.SequenceNumber
                                       };

        return scheduleDetailItemToUpdate;
    }

    private bool CheckIfScheduleTaskHasChanged()
    {
        // Both sides are trimmed, so whitespace-only edits do not count as changes.
        return _scheduleTaskToEdit.PrivateNote.Trim() != PrivateNotes.Trim()
               || _scheduleTaskToEdit.PublicNote.Trim() != PublicNotes.Trim()
               || _scheduleTaskToEdit.TaskName.Trim() != TaskName.Trim()
               || _scheduleTaskToEdit.PercentComplete != PercentComplete
               || _datesAreModified;
    }

    private async Task ResetUIAsync()
    {
        // The chained assignment clears all five text fields to the empty string.
        FinishDate = TaskName = StartDate = PrivateNotes = PublicNotes = string.Empty;
        _scheduleTaskToEdit = null;
        AssignedUsers.Clear();
        _updatedTaskAssignments.Clear();
        _newlyAddedAssignments.Clear();
        _unchangedAssignments.Clear();
        WorkDays = 0;
        IsUpdateDependentTaskSwitchVisible = false;
        _datesAreModified = false;
        _projectContractorHolidayList.Clear();
        // Empty work days together with _projectId 0 make the next transfer refetch the work-day
        // schedule.
        _projectWorkDays.Clear();
        _projectId = 0;
        PercentComplete = 0;
        ShouldUpdateDependentTasks = false;
        IsAssigneeListEmpty = false;
        IsMoveBelowRowVisible = false;
        await Task.CompletedTask;
    }

    private async Task DisplayErrorAlert()
    {
        await DisplayMessage(GetTranslation("Oops_Error_Title"),
                             GetTranslation("Error_Saving_Schedule"));
    }

    /// <summary>
    /// The calendar gets both current dates, the date being edited as its selection, and the
    /// project's work days and holidays.
    /// </summary>
    private CalendarPageDataTransfer GetCalendarDataTransfer(bool isStartDateSelectionInProgress)
    {
        var dataToTransfer = new CalendarPageDataTransfer
                           {
                               StartDate = _scheduleTaskToEdit.StartDate,
                               FinishDate = _scheduleTaskToEdit.FinishDate,
                               SelectedDate = isStartDateSelectionInProgress ? _scheduleTaskToEdit.StartDate : _scheduleTaskToEdit.FinishDate,
                               AllowedDayOfWeeks = _projectWorkDays,
                               Holidays = _projectContractorHolidayList,
                               PageTitle = isStartDateSelectionInProgress
                                               ? GetTranslation("PickStartDateLabelText")
                                               : GetTranslation("PickFinishDateLabelText"),
                               PromptLabelText = isStartDateSelectionInProgress
                                                     ? GetTranslation("StartDate")
                                                     : GetTranslation("FinishDate"),
                               SelectedDateTextFormat = DateTimeExtensions.GetCalendarDateUserFormat(UserInfo.DateFormat)
                           };

        return dataToTransfer;
    }

    #endregion
    #region Public Methods

    /// <summary>
    /// Assignees come back from the assignees page, and a move target from the move-sequence page;
    /// any other sender or payload is ignored.
    /// </summary>
    public override void ReceiveData<T>(object dataToReceive)
    {
        if (typeof(T) == typeof(IEditScheduleTaskAssigneesPageViewModel) &&
            dataToReceive is List<SelectableUserDisplayModel> assignedUsers)
        {
            // Returned assignees are sorted by Description, while a fresh load sorts by
            // DisplayName.
            assignedUsers = assignedUsers.OrderBy(user => user.Description).ToList();
            SetAssigneesList(assignedUsers);
        }
        else if (typeof(T) == typeof(IMoveScheduleTaskSequencePageViewModel) &&
                 dataToReceive is ScheduleTaskDetailListItemDisplayModel taskToMove)
        {
            MoveAboveOrBelowTaskName = taskToMove.PrimaryText;
            // Save compares this id with the transfer's closest task to decide whether the task
            // moved.
            _taskBelowId = taskToMove.ItemId;
        }
    }

    /// <summary>
    /// Lets other code set the time that Load's refresh check compares against.
    /// </summary>
    public void SetLastRefreshTime(DateTime dateTime)
    {
        LastRefreshTime = dateTime;
    }

    #endregion
}
