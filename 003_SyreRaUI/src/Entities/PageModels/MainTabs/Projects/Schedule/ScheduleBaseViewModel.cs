/*
 * Serves as the shared view model for a project's schedule pages. It loads the data needed to add
 * a task, sets the toolbar icons from permissions and user type, and routes the add and
 * task-detail commands to other pages. LoadRequiredInformationToAddNewTaskAsync fills the last
 * published task and the update permission. The add command and the calendar-view toolbar logic
 * both read that state, so a caller should await that method before setting toolbar items. The
 * search, cancel and filter hooks inherited from the search base do nothing here.
 */
using System.Windows.Input;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.Permissions;
using SyreRa.Core.Entities.Interfaces.Repositories.Schedule;
using SyreRa.Core.Entities.Interfaces.Repositories.TasksService;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.Schedule;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.Schedule;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Tasks;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks;
using SyreRa.UI.Entities.Interfaces.MainTabs.Tasks;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Schedule
{
    public class ScheduleBaseViewModel : SyreRaSearchViewModel, IScheduleBaseViewModel, INavigatingViewModel
    {
        #region Fields

        private readonly IPersistedDataWrapper _persistedDataWrapper;
        private bool _isCalendarIconVisible;
        private string _addToolbarItemImageSource;
        private string _calendarToolbarItemImageSource;
        private string _taskListToolbarItemImageSource;
        private bool _canAddScheduleTask;
        private readonly IScheduleRepository _scheduleRepository;
        private readonly ITasksRepository _tasksRepository;
        private readonly ICurrentProjectHelper _currentProjectHelper;
        private readonly IProjectClientPermissionsRepository _projectClientPermissionsRepository;
        /// <summary>
        /// Stays null until LoadRequiredInformationToAddNewTaskAsync fills it. While it is null,
        /// the add command returns without navigating.
        /// </summary>
        private Core.Entities.Responses.Projects.PublishedScheduleTaskBasicInfo _lastPublishedScheduleTaskBasicInfo;
        private string _pageTitle;
        private string _pageSubtitle;

        #endregion

        #region Constructor

        public ScheduleBaseViewModel(IPersistedDataWrapper persistedDataWrapper,
            IProjectClientPermissionsRepository projectClientPermissionsRepository,
            IScheduleRepository scheduleRepository, ICurrentProjectHelper currentProjectHelper,
            ITasksRepository tasksRepository,
            IAnalyticsService analyticsService, IMessageDialogService dialogService,
            IUserDataHelper userDataHelper, INavigationHelper navigationHelper) : base(analyticsService, dialogService,
            userDataHelper, navigationHelper)
        {
            _persistedDataWrapper = persistedDataWrapper;
            _tasksRepository = tasksRepository;
            _currentProjectHelper = currentProjectHelper;
            _scheduleRepository = scheduleRepository;
            _projectClientPermissionsRepository = projectClientPermissionsRepository;
            // Wraps the async navigation methods as commands. The details command takes the tapped
            // task's id as an int parameter.
            NavigateToAddScheduleTask = BaseCommand.FromTask(NavigateToAddScheduleTaskAsync);
            NavigateToScheduleTaskDetails = BaseCommand.FromTask<int>(NavigateToScheduleTaskDetailsAsync);
        }

        #endregion

        #region Properties

        public string PageTitle
        {
            get => _pageTitle;
            set => SetProperty(ref _pageTitle, value);
        }

        public string PageSubTitle
        {
            get => _pageSubtitle;
            set => SetProperty(ref _pageSubtitle, value);
        }

        public ICommand NavigateToAddScheduleTask { get; }

        public ICommand NavigateToScheduleTaskDetails { get; }

        public bool CanAddScheduleTask
        {
            get => _canAddScheduleTask;
            set => SetProperty(ref _canAddScheduleTask, value);
        }

        public string AddToolbarItemImageSource
        {
            get => _addToolbarItemImageSource;
            set => SetProperty(ref _addToolbarItemImageSource, value);
        }

        public string CalendarToolbarItemImageSource
        {
            get => _calendarToolbarItemImageSource;
            set => SetProperty(ref _calendarToolbarItemImageSource, value);
        }

        public string TaskListToolbarItemImageSource
        {
            get => _taskListToolbarItemImageSource;
            set => SetProperty(ref _taskListToolbarItemImageSource, value);
        }

        public bool IsCalendarIconVisible
        {
            get => _isCalendarIconVisible;
            set => SetProperty(ref _isCalendarIconVisible, value);
        }

        /// <summary>
        /// Set only by LoadRequiredInformationToAddNewTaskAsync and read by
        /// SetToolbarItemsForCalendarView to decide whether adding is allowed.
        /// </summary>
        protected bool CanUpdateSchedulePermission { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Resets the add flag, the add icon, calendar visibility and the permission to their
        /// hidden defaults. The calendar and task-list image sources, the titles and the cached
        /// last published task keep their values.
        /// </summary>
        protected override Task ClearModelData()
        {
            CanAddScheduleTask = false;
            AddToolbarItemImageSource = string.Empty;
            IsCalendarIconVisible = false;
            CanUpdateSchedulePermission = false;

            return Task.CompletedTask;
        }

        /// <summary>
        /// This page offers no search, cancel or filter behaviour, so each hook returns an already
        /// completed task.
        /// </summary>
        protected override Task PerformSearchAsync(string searchBarText)
        {
            return Task.CompletedTask;
        }

        protected override Task CancelSearchAsync()
        {
            return Task.CompletedTask;
        }

        protected override Task NavigateToFilterPageAsync()
        {
            return Task.CompletedTask;
        }

        private async Task NavigateToAddScheduleTaskAsync()
        {
            // Navigation needs both the permission-derived flag and a loaded last published task,
            // because the new task's dates and position come from that task.
            if (!CanAddScheduleTask || _lastPublishedScheduleTaskBasicInfo is null)
                return;

            // Builds a blank draft placed below the last published task. Its start and finish
            // dates both take that task's start date, with one work day and zero percent complete.
            // If that task is sequence 12 named "Framing", AddTaskBelowName becomes "12 Framing".
            // Both permission flags are set true because CanAddScheduleTask was already checked.
            var dataTransfer = new AddEditScheduleTaskDataTransfer
            {
                ScheduleTaskToEdit = new ScheduleTaskDetailItem
                {
                    TaskId = -1,
                    TaskName = string.Empty,
                    StartDate = _lastPublishedScheduleTaskBasicInfo.StartDate,
                    FinishDate = _lastPublishedScheduleTaskBasicInfo.StartDate,
                    WorkDays = 1,
                    PercentComplete = 0,
                    TaskAssignmentList = new List<Core.Entities.Shared.TaskAssignments.TaskAssignment>(),
                    PublicNote = string.Empty,
                    PrivateNote = string.Empty,
                    PublishedDate = _lastPublishedScheduleTaskBasicInfo.PublishedDate,
                    CanMarkScheduleTasksCompletePermission = true,
                    CanUpdateSchedulePermission = true
                },
                ProjectId = _currentProjectHelper.ProjectId,
                IsFromAddNewTask = true,
                ClosestScheduleTask = _lastPublishedScheduleTaskBasicInfo,
                AddTaskBelowName = $"{_lastPublishedScheduleTaskBasicInfo.SequenceNumber} {_lastPublishedScheduleTaskBasicInfo.Name}",
                NeedRefresh = true
            };

            // Pushes the add/edit page under the Schedule parent key and hands it the draft.
            await NavigationHelper.NavigateAsync<IAddEditScheduleTaskPageViewModel>(Navigation,
                ParentPageKey.Schedule, false, dataTransfer);
        }

        private async Task NavigateToScheduleTaskDetailsAsync(int taskId)
        {
            // if is a client (homeowner) then dont allow users to see the task item details for now
            if (UserData.CurrentUserType == UserType.Client)
                return;

            // Marks the item as a schedule item so the details page loads it as one, scoped to the
            // current project.
            var taskDetailsDataTransfer = new TaskItemDetailDataTransfer
            {
                TaskId = taskId,
                TaskItemType = ItemType.ScheduleItem,
                ProjectId = _currentProjectHelper.ProjectId
            };

            // Partner (trade) users get the schedule task details as a modal page. All other non-client
            // users get the general task details page pushed onto the stack.
            if (UserData.CurrentUserType == UserType.Partner)
            {
                // Opens the details page modally, passing the Schedule parent key after the data
                // transfer. Argument order differs from NavigateAsync.
                await NavigationHelper.NavigateModalAsync<INewScheduleTaskDetailsPageViewModel>(Navigation,
                    taskDetailsDataTransfer, true, ParentPageKey.Schedule);
            }
            else
            {
                // Here the parent key comes before the flag and the data transfer.
                await NavigationHelper.NavigateAsync<ITaskDetailsPageViewModel>(Navigation,
                    ParentPageKey.Schedule, true, taskDetailsDataTransfer);
            }
        }

        protected void SetPageTitleAndSubtitle()
        {
            // The title is the translation for the "ScheduleLabel" key, and the subtitle is the
            // current project's name.
            PageTitle = GetTranslation("ScheduleLabel");
            PageSubTitle = _currentProjectHelper.ProjectName;
        }

        protected void SetToolbarItemsForCalendarView()
        {
            // Add stays hidden for a Dalravex user even when the schedule permission is granted.
            // CanUpdateSchedulePermission must be loaded before this runs, or it reads false and
            // hides the add icon.
            CanAddScheduleTask = CanUpdateSchedulePermission && !ClientConstants.IsDalravexUser;
            // An empty image source leaves the add toolbar slot without an icon when adding is not
            // allowed.
            AddToolbarItemImageSource = CanAddScheduleTask ? "ic_plus.png" : string.Empty;
            // The task-list icon is set in every case, with no permission check.
            TaskListToolbarItemImageSource = "ic_list_unordered.png";
        }

        protected async Task SetToolBarItemsAsync()
        {
            // The add and list icons are set before the Dalravex check, so they are in place even
            // when this method returns early.
            SetToolbarItemsForCalendarView();
            // A Dalravex user never sees the calendar icon, and the client permissions request is
            // skipped for them.
            if (ClientConstants.IsDalravexUser)
            {
                IsCalendarIconVisible = false;
                return;
            }

            // Fetched for every user who is not a Dalravex user, including Partner and Contractor
            // users, whose result then goes unused. The refresh constant is passed as a time in
            // seconds.
            var clientPermissions =
                await _projectClientPermissionsRepository.GetClientPermissionForProjectAsync(
                    _currentProjectHelper.ProjectId, ClientConstants.NeedsToRefreshTimeInSeconds);

            // Partner (trade) and Contractor (employee) users always see the calendar. Any other user
            // type sees it only when the project lets clients see the schedule calendar.
            if (UserData.CurrentUserType is UserType.Partner or UserType.Contractor ||
                clientPermissions.IsScheduleCalendarVisibleToClients)
            {
                IsCalendarIconVisible = true;
                // The calendar image is assigned only on the visible branch. When the calendar is
                // hidden, the image source keeps whatever it held before.
                CalendarToolbarItemImageSource = "ic_calendar.png";
            }
            else
            {
                IsCalendarIconVisible = false;
            }
        }

        protected async Task LoadRequiredInformationToAddNewTaskAsync()
        {
            // The two requests run one after the other, each for the current project and with the
            // same flag arguments. CanUpdateSchedulePermission is updated only after the last
            // published task has been fetched.
            _lastPublishedScheduleTaskBasicInfo =
                await _scheduleRepository.GetLastPublishedTaskInfo(_currentProjectHelper.ProjectId, true, false);
            CanUpdateSchedulePermission =
                await _tasksRepository.GetCanUpdateSchedulePermission(_currentProjectHelper.ProjectId, true, false);
        }

        protected void PersistLastSelectedScheduleTasksView(string lastViewedScheduleType)
        {
            // Stores the view type string under a fixed key so it persists and can be read back
            // under the same key.
            _persistedDataWrapper.PersistValue("LastSelectedProjectScheduleViewTypeKey",
                lastViewedScheduleType);
        }

        #endregion

        /// <summary>
        /// Explicit interface implementation that forwards to the inherited IsBusy property, so
        /// navigation code using INavigatingViewModel reads and sets the same busy state the page
        /// binds to.
        /// </summary>
        bool INavigatingViewModel.IsBusy
        {
            get => IsBusy;
            set => IsBusy = value;
        }
    }
}
