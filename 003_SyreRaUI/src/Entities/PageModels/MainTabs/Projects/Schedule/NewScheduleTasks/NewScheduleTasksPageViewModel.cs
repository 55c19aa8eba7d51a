/*
 * Holds the state behind the schedule tasks list of the current project. A load asks the tasks
 * repository for the project's schedule items under the chosen due-date filter and turns each item
 * into a display model in _allScheduleResults. Search narrows that list into _searchResults, and
 * SetupSchedulesForDisplay groups the result by status into ScheduleTasksDisplayList. Picking a
 * filter, or a `true` sent back by the details or add/edit pages, sets LastRefreshTime to
 * DateTime.MinValue, so the next load refetches instead of keeping the cached result. Filtering
 * must always run before grouping, because grouping reads only _searchResults.
 */
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Constants.Repository;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.Permissions;
using SyreRa.Core.Entities.Interfaces.Repositories.Schedule;
using SyreRa.Core.Entities.Interfaces.Repositories.TasksService;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.Schedule;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.DisplayModels.Projects.NewScheduleTasks;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks;
using SyreRa.UI.Entities.Interfaces.MainTabs.Tasks;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Schedule.NewScheduleTasks
{
    public class NewScheduleTasksPageViewModel : ScheduleBaseViewModel, INewScheduleTasksPageViewModel
    {
        readonly ITasksRepository _tasksRepository;
        readonly ICurrentProjectHelper _currentProjectHelper;
        string _selectedTaskFilterText;
        /// <summary>
        /// Project id the loaded data belongs to; -1 after a reset, so the next load treats the
        /// project as new and rebuilds the filter items.
        /// </summary>
        int _projectId;
        /// <summary>
        /// When the search text is blank this is the same list instance as _allScheduleResults, not
        /// a copy.
        /// </summary>
        List<NewScheduleTaskItemDisplayModel> _searchResults;
        List<NewScheduleTaskItemDisplayModel> _allScheduleResults;
        DefaultFilterPageDisplayModel _filterPageModel;
        List<ScheduleTaskItem> _allScheduleTaskItems;
        bool _isScheduleInDraftMode;
        /// <summary>
        /// True only when the user re-picks the filter that was already active; it is passed on to
        /// the repository call as is.
        /// </summary>
        bool _shouldReturnLocalDataFirst;
        bool _showNoSchedulesScreen;

        public NewScheduleTasksPageViewModel(IPersistedDataWrapper persistedDataWrapper,
            IProjectClientPermissionsRepository projectClientPermissionsRepository,
            IScheduleRepository scheduleRepository,
            ICurrentProjectHelper currentProjectHelper,
            ITasksRepository tasksRepository,
            IAnalyticsService analyticsService,
            IMessageDialogService messageDialogService,
            IUserDataHelper userDataHelper,
            INavigationHelper navigationHelper) : base(persistedDataWrapper, projectClientPermissionsRepository,
                scheduleRepository, currentProjectHelper, tasksRepository, analyticsService, messageDialogService,
                userDataHelper, navigationHelper)
        {
            ScheduleTasksDisplayList = new ObservableRangeCollection<Grouping<string, NewScheduleTaskItemDisplayModel>>();

            ScheduleStatusTypes = new List<SelectableItemDisplayModel>();
            _searchResults = new List<NewScheduleTaskItemDisplayModel>();
            _allScheduleTaskItems = new List<ScheduleTaskItem>();
            _allScheduleResults = new List<NewScheduleTaskItemDisplayModel>();

            // The command parameter must be a bool or null; null counts as fetch from the service
            // (see LoadDataAsync).
            Load = BaseCommand.FromTask(async (object shouldFetchFromService) => 
                await LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds, shouldFetchFromService));

            // A one-second freshness window means a retry almost never takes the early return in
            // LoadDataInternalAsync.
            Retry = BaseCommand.FromTask(async () => await LoadDataAsync(1, true));

            RefreshScheduleTasks = BaseCommand.FromAction(async (object _) =>
            {
                await RefreshScheduleTasksAsync();
            });

            _currentProjectHelper = currentProjectHelper;
            _tasksRepository = tasksRepository;
            NavigateToScheduleCalendar = BaseCommand.FromTask(async () => await NavigateToScheduleCalendarAsync());
            // Holds a single entry; AddLocalStorageDocument replaces it once filter items exist.
            LocalStorageDocuments = [string.Empty];
        }

        public string SelectedTaskFilterText
        {
            get => _selectedTaskFilterText;
            set => SetProperty(ref _selectedTaskFilterText, value);
        }

        public ObservableRangeCollection<Grouping<string, NewScheduleTaskItemDisplayModel>> ScheduleTasksDisplayList { get; set; }

        public ICommand RefreshScheduleTasks { get; }

        public ICommand NavigateToScheduleCalendar { get; }

        public bool IsScheduleInDraftMode
        {
            get => _isScheduleInDraftMode;
            set => SetProperty(ref _isScheduleInDraftMode, value);
        }

        public List<SelectableItemDisplayModel> ScheduleStatusTypes { get; set; }

        public TaskItemDueDateFilterType CurrentScheduleStatusType { get; set; }

        public bool ShowNoSchedulesScreen
        {
            get => _showNoSchedulesScreen;
            set => SetProperty(ref _showNoSchedulesScreen, value);
        }

        protected override Task ClearModelData() => ResetUIAsync();

        public override void HandleDocumentStatusChanged(object status)
        {
            base.HandleDocumentStatusChanged(status);
            // Passing false means no service fetch, and the freshness early return only applies
            // when fetching, so this load never returns early.
            if (Load.CanExecute(false))
                Load.Execute(false);
        }

        async Task LoadDataAsync(int secondsToRefresh, object shouldFetchFromService)
        {
            // Throws if the parameter is neither a bool nor null.
            var fetchFromService = (bool)(shouldFetchFromService ?? true);
            IsBusy = true;
            LoadCompleted = false;
            ShowNoMatchesFoundScreen = false;

            SetPageTitleAndSubtitle();
            PersistLastSelectedScheduleTasksView(nameof(INewScheduleTasksPageViewModel));

            await LoadDataInternalAsync(secondsToRefresh, fetchFromService);
            await SetToolBarItemsAsync();

            IsBusy = false;
            LoadCompleted = true;
        }

        async Task RefreshScheduleTasksAsync()
        {
            IsRefreshing = true;

            // The reload runs on the UI thread, which the bound list and properties need, without
            // being awaited, so the refresh command returns at once. IsRefreshing is cleared only
            // when the work finishes, and the details page is then told to refresh.
            _ = MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await LoadDataInternalAsync(1, true);
                await SetToolBarItemsAsync();
                NavigationHelper.SendDataToModel<INewScheduleTasksPageViewModel, INewScheduleTaskDetailsPageViewModel>(true, ParentPageKey.Schedule);
                IsRefreshing = false;
            });

            await Task.CompletedTask;
        }

        /// <summary>
        /// Does the load itself and is shared by Load, Retry and pull-to-refresh; failures reset
        /// the page instead of propagating.
        /// </summary>
        async Task LoadDataInternalAsync(int secondsToRefresh, bool shouldFetchFromService)
        {
            try
            {
                var isProjectIdInMemory = _projectId == _currentProjectHelper.ProjectId;
                // A different project rebuilds the filter options, which also puts the filter back
                // to the 30-day default.
                if (!isProjectIdInMemory)
                    SetScheduleFilterItems();

                // Skips only when fetching, for the same project, while the data is still inside
                // the refresh window; e.g. a second Retry within one second returns here.
                if (shouldFetchFromService && isProjectIdInMemory && !NeedsToRefresh(TimeSpan.FromSeconds(secondsToRefresh)))
                    return;

                await LoadRequiredInformationToAddNewTaskAsync();
                // Recorded after the preparatory call, so a throw there leaves the old id, and the
                // catch sets it to -1 anyway.
                _projectId = _currentProjectHelper.ProjectId;

                // filterItem is null if no option matches, which leaves the text ending in
                // "Showing: ".
                var filterItem = ScheduleStatusTypes.FirstOrDefault(c => c.TypeId == (int)CurrentScheduleStatusType);
                SelectedTaskFilterText = $"{GetTranslation("Showing")}: {filterItem?.Description}";

                // For this user type nothing is fetched, and the lists already held are
                // re-filtered and shown again.
                if (!ClientConstants.IsDalravexUser)
                {
                    var scheduledTasksResponse = await _tasksRepository.GetScheduleTaskItemsList(
                        _currentProjectHelper.ProjectId,
                        CurrentScheduleStatusType,
                        shouldFetchFromService,
                        _shouldReturnLocalDataFirst);

                    IsScheduleInDraftMode = scheduledTasksResponse.IsScheduleInDraftMode;

                    // A null list keeps the previous items rather than emptying the page.
                    if (!scheduledTasksResponse.ScheduleTaskItemsList.IsNull())
                    {
                        _allScheduleTaskItems = scheduledTasksResponse.ScheduleTaskItemsList;
                        _allScheduleResults = [.. _allScheduleTaskItems.Select(GetTaskDisplayModel)];
                    }
                }

                // Re-applies the active search text, so a refresh keeps the user's search.
                await FilterScheduleBySearchStringAsync(SearchBarText);
                await SetupSchedulesForDisplay();

                ShowErrorScreen = false;
                CanPerformSearch = true;
                // Set only on success, so a failed load is never considered fresh.
                LastRefreshTime = DateTime.UtcNow;
            }
            catch (Exception ex)
            {
                // Resets before reporting, so the error screen does not sit over stale tasks.
                await ResetUIAsync();
                ErrorHappened(ex);
            }
        }

        /// <summary>
        /// Clears data and filter state; since _searchResults may be the same list as
        /// _allScheduleResults, both end up empty either way.
        /// </summary>
        async Task ResetUIAsync()
        {
            _projectId = -1;
            CanAddScheduleTask = false;
            IsScheduleInDraftMode = false;

            ScheduleTasksDisplayList?.Clear();

            SelectedTaskFilterText = string.Empty;
            ShowNoMatchesFoundScreen = false;

            _allScheduleResults?.Clear();
            _searchResults?.Clear();

            _allScheduleTaskItems?.Clear();

            CurrentScheduleStatusType = TaskItemDueDateFilterType.EverythingStartingIn30days;
            ScheduleStatusTypes?.Clear();

            await Task.CompletedTask;
        }

        protected override async Task PerformSearchAsync(string searchText)
        {
            // Searches are ignored until a load has finished and set CanPerformSearch.
            if (!CanPerformSearch)
                return;

            await FilterScheduleBySearchStringAsync(searchText);
            await SetupSchedulesForDisplay();
        }

        protected override async Task CancelSearchAsync()
        {
            // Empty text gives back the whole list before it is regrouped.
            await FilterScheduleBySearchStringAsync(string.Empty);
            await SetupSchedulesForDisplay();
        }

        async Task FilterScheduleBySearchStringAsync(string searchText)
        {
            if (searchText.IsBlank())
            {
                _searchResults = _allScheduleResults;
                return;
            }

            // Matches case-insensitively anywhere in "sequence name", so "12" finds task 12 and
            // also task 112.
            _searchResults = [.. _allScheduleResults.Where(i => i.FirstLabelText.Contains(searchText, StringComparison.OrdinalIgnoreCase))];
            await Task.CompletedTask;
        }

        async Task SetupSchedulesForDisplay()
        {
            // Only the search result is checked; an empty schedule and a search with no hits share
            // this path.
            if (!_searchResults.Any())
            {
                // An empty list shows "no matches" when a search is active and "no schedules"
                // otherwise. Exactly one of the two is set, and the previous tasks go.
                ScheduleTasksDisplayList.Clear();
                ShowNoMatchesFoundScreen = !string.IsNullOrEmpty(SearchBarText);
                ShowNoSchedulesScreen = string.IsNullOrEmpty(SearchBarText);
                return;
            }

            await GroupScheduleTasksAndPrepareForDisplay(_searchResults);

            ShowNoMatchesFoundScreen = false;
            ShowNoSchedulesScreen = false;

            await Task.CompletedTask;
        }

        /// <summary>
        /// Orders tasks in progress first, then upcoming, then complete, each by sequence number,
        /// then groups them under their status name.
        /// </summary>
        async Task GroupScheduleTasksAndPrepareForDisplay(List<NewScheduleTaskItemDisplayModel> taskDisplayModels)
        {
            var inProgressTasks = taskDisplayModels
                .Where(c => c.TaskItemDisplayStatus == TaskItemDisplayStatus.InProgress)
                .OrderBy(c => c.SequenceNumber);

            var upcomingTasks = taskDisplayModels
                .Where(c => c.TaskItemDisplayStatus == TaskItemDisplayStatus.Upcoming)
                .OrderBy(c => c.SequenceNumber);

            var completedTasks = taskDisplayModels
                .Where(c => c.TaskItemDisplayStatus == TaskItemDisplayStatus.Complete)
                .OrderBy(c => c.SequenceNumber);

            var orderedTasks = new List<NewScheduleTaskItemDisplayModel>();
            orderedTasks.AddRange(inProgressTasks);
            orderedTasks.AddRange(upcomingTasks);
            orderedTasks.AddRange(completedTasks);

            // GroupBy keeps the order in which keys first appear, so the sections come out in the
            // same status order. StatusName and TaskItemDisplayStatus come from the same percent
            // ranges, so each group holds one status.
            var groupedTasks = orderedTasks
                .GroupBy(c => c.StatusName)
                .Select(c => new Grouping<string, NewScheduleTaskItemDisplayModel>(c.Key, c));

            await Task.CompletedTask;
            // ReplaceRange swaps the whole contents in one step rather than item by item.
            ScheduleTasksDisplayList.ReplaceRange(groupedTasks);
        }

        async Task NavigateToScheduleCalendarAsync()
        {
            // The calendar page gets the project's name and id, and the list page is removed from
            // the stack.
            var projectInfo = new ProjectBasicInfo { Name = _currentProjectHelper.ProjectName, ProjectId = _currentProjectHelper.ProjectId };
            await NavigationHelper.NavigateAndRemovePreviousAsync<IScheduleCalendarPageViewModel>(Navigation, projectInfo);
        }

        protected override async Task NavigateToFilterPageAsync()
        {
            // Marks only the active filter as selected before the filter page shows them.
            foreach (var model in ScheduleStatusTypes)
                model.IsSelected = IsStatusTypeSelected(model);

            _filterPageModel = new DefaultFilterPageDisplayModel
            {
                SelectableItems = ScheduleStatusTypes,
                PageTitle = GetTranslation("COFilterPageTitle")
            };
            // The handler removes itself after the first selection, so each visit to the filter
            // page reacts to at most one pick.
            _filterPageModel.FilterItemSelected += FilterPageModel_FilterItemSelected;

            await NavigationHelper.NavigateToReadOnlyPageAsync(Navigation, _filterPageModel);
        }

        void FilterPageModel_FilterItemSelected(object sender, SelectableItemDisplayModel e)
        {
            // TypeId holds the enum value that SetScheduleFilterItems stored.
            var type = (TaskItemDueDateFilterType)e.TypeId;
            _shouldReturnLocalDataFirst = CurrentScheduleStatusType == type;
            CurrentScheduleStatusType = type;
            AddLocalStorageDocument();

            _filterPageModel.FilterItemSelected -= FilterPageModel_FilterItemSelected;
            _filterPageModel = null;
            // Nothing reloads here; the next Load sees a stale time and refetches with the new
            // filter.
            LastRefreshTime = DateTime.MinValue;
        }

        void AddLocalStorageDocument()
        {
            // The single entry is built from the project id and active filter, so it changes
            // whenever either one does.
            LocalStorageDocuments = [TasksRepositoryConstants.GetScheduleTaskItemsList(_currentProjectHelper.ProjectId, CurrentScheduleStatusType)];
        }

        /// <summary>
        /// Builds the five due-date options; the 30-day option starts selected, matching the type
        /// set below.
        /// </summary>
        void SetScheduleFilterItems()
        {
            ScheduleStatusTypes =
            [
                new SelectableItemDisplayModel
                {
                    Description = GetTranslation("ScheduleNext7DaysOverDueFilterText"),
                    IsSelected = false,
                    TypeId = (int)TaskItemDueDateFilterType.EverythingStartingToday
                },
                new SelectableItemDisplayModel
                {
                    Description = GetTranslation("ScheduleNext30daysOverDueFilterText"),
                    IsSelected = true,
                    TypeId = (int)TaskItemDueDateFilterType.EverythingStartingIn30days
                },
                new SelectableItemDisplayModel
                {
                    Description = GetTranslation("ScheduleAllStatusFilterText"),
                    IsSelected = false,
                    TypeId = (int)TaskItemDueDateFilterType.AllSchedule
                },
                new SelectableItemDisplayModel
                {
                    Description = GetTranslation("ScheduleOpenFilterText"),
                    IsSelected = false,
                    TypeId = (int)TaskItemDueDateFilterType.AllOpen
                },
                new SelectableItemDisplayModel
                {
                    Description = GetTranslation("ScheduleCompletedFilterText"),
                    IsSelected = false,
                    TypeId = (int)TaskItemDueDateFilterType.AllCompleted
                }
            ];

            CurrentScheduleStatusType = TaskItemDueDateFilterType.EverythingStartingIn30days;
            AddLocalStorageDocument();
        }

        /// <summary>
        /// Maps one schedule item to a row; e.g. sequence 5 named "Framing" at 40% gives "5
        /// Framing", chevron "40%", status in progress.
        /// </summary>
        NewScheduleTaskItemDisplayModel GetTaskDisplayModel(ScheduleTaskItem scheduleTask)
        {
            return new NewScheduleTaskItemDisplayModel
            {
                FirstLabelText = $"{scheduleTask.SequenceNumber} {scheduleTask.Name}",
                SecondLabelText = BuildScheduleTaskDateSpanString(scheduleTask),
                ThirdLabelText = BuildScheduleTaskDaySpanString(scheduleTask),
                TaskItemState = scheduleTask.TaskState,
                FinishDate = scheduleTask.FinishDate,
                TaskItemDisplayStatus = GetTaskItemDisplayStatus(scheduleTask),
                StatusName = GetTaskItemDisplayStatusString(scheduleTask),
                ItemId = scheduleTask.Id,
                ChevronText = scheduleTask.PercentComplete > 0 ? $"{scheduleTask.PercentComplete}%" : string.Empty,
                UserType = UserInfo.BelroVikUserType,
                SequenceNumber = scheduleTask.SequenceNumber
            };
        }

        /// <summary>
        /// Values above 0 and below 100 are in progress, exactly 0 is upcoming, and anything else,
        /// including 100 or a negative value, is complete.
        /// </summary>
        TaskItemDisplayStatus GetTaskItemDisplayStatus(ScheduleTaskItem scheduleTask) => scheduleTask.PercentComplete switch
        {
            > 0 and < 100 => TaskItemDisplayStatus.InProgress,
            0 => TaskItemDisplayStatus.Upcoming,

            _ => TaskItemDisplayStatus.Complete
        };

        /// <summary>
        /// Uses the same ranges as GetTaskItemDisplayStatus, so the group title always agrees with
        /// the status used for ordering.
        /// </summary>
        string GetTaskItemDisplayStatusString(ScheduleTaskItem scheduleTask) => scheduleTask.PercentComplete switch
        {
            > 0 and < 100 => GetTranslation("InProgress", true),
            0 => GetTranslation("Upcoming", true),

            _ => GetTranslation("Complete", true)
        };

        string BuildScheduleTaskDateSpanString(ScheduleTaskItem scheduleTask)
        {
            // When start and finish fall in different years, both dates are formatted with that
            // flag set.
            var isYearDifferent = scheduleTask.StartDate.Year != scheduleTask.FinishDate.Year;
            var startDate = scheduleTask.StartDate.ToString(_currentProjectHelper.ProjectDateFormat, isYearDifferent);

            // A task that starts and ends on the same calendar day shows a single date.
            if (scheduleTask.StartDate.Date == scheduleTask.FinishDate.Date)
                return startDate;

            var finishDate = scheduleTask.FinishDate.ToString(_currentProjectHelper.ProjectDateFormat, isYearDifferent);
            return $"{startDate} - {finishDate}";
        }

        /// <summary>
        /// Third label: due today or days overdue for tasks in progress, otherwise the work-day
        /// count.
        /// </summary>
        string BuildScheduleTaskDaySpanString(ScheduleTaskItem scheduleTask)
        {
            var label = GetTranslation("Day");

            var workDays = scheduleTask.WorkDays;
            // Zero or one work day keeps the singular label.
            if (workDays > 1)
                label = GetTranslation("Days");

            if (scheduleTask.PercentComplete is > 0 and < 100)
            {
                // Tasks that are upcoming, complete, or in progress with a future finish date fall
                // through to the work-day count.
                if (scheduleTask.FinishDate.Date == DateTime.Today.Date)
                    return $"{GetTranslation("Due")} {GetTranslation("Today")}";

                if (scheduleTask.FinishDate.Date < DateTime.Today.Date)
                {
                    // Rounded up against today at midnight; e.g. a finish three days ago at 14:00
                    // is 2.42 days back, which gives 3.
                    var daysOverDue = (int)Math.Ceiling((DateTime.Today - scheduleTask.FinishDate).TotalDays);
                    var daysTranslation = GetTranslation(daysOverDue > 1 ? "Days" : "Day").ToLower();
                    return $"{GetTranslation("Due")} {daysOverDue} {daysTranslation} {GetTranslation("Ago", false, true)}";
                }
            }

            return $"{workDays} {label}";
        }

        bool IsStatusTypeSelected(SelectableItemDisplayModel model) => model.TypeId == (int)CurrentScheduleStatusType;

        public override void HandleAppStatusChanged(object statusConstants)
        {
            // Any status other than a string is ignored and leaves the command unchanged.
            if (statusConstants is not string networkStatus)
                return;

            // The filter command exists only while online or on restricted internet; any other
            // status sets it to null.
            NavigateToFilterPage = networkStatus is "Online" or "RestrictedInternet"
                ? BaseCommand.FromTask(async () => await NavigateToFilterPageAsync())
                : null;
        }

        public override void ReceiveData<T>(object dataToReceive)
        {
            if (typeof(T) == typeof(INewScheduleTaskDetailsPageViewModel)
                || typeof(T) == typeof(ITaskDetailsPageViewModel)
                || typeof(T) == typeof(IAddEditScheduleTaskPageViewModel))
            {
                // Only a `true` from one of the three task pages marks the data stale; anything
                // else is ignored.
                if (dataToReceive is bool shouldRefreshData && shouldRefreshData)
                    LastRefreshTime = DateTime.MinValue;
            }
        }

        /// <summary>
        /// Lets other code set the freshness time that LoadDataInternalAsync checks, e.g.
        /// DateTime.MinValue to force the next load to refetch.
        /// </summary>
        public void SetLastRefreshTime(DateTime dateTime)
        {
            LastRefreshTime = dateTime;
        }
    }
}
