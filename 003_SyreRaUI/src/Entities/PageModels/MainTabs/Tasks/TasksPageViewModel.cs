/*
 * Shows the user's tasks of four kinds (to-dos, schedule items, warranty items and calendar
 * events), filtered by an assignee and a due-date range read from persisted data. Load and Retry
 * run LoadDataInternalAsync, which first syncs both filters from storage and resets
 * LastRefreshTime when either one changed. When a fetch is due, it calls the tasks service, sorts
 * the result, builds display models, and updates the header and the no-matches flag.
 * Pull-to-refresh reloads with a one-second window and then notifies schedule pages, while
 * ReceiveData lets other pages mark the list stale. Tapping a task opens a modal schedule page or
 * the general details page, depending on its type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using SyreRa.Components.DisplayModels;
using SyreRa.Components.MarkupExtensions;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Tasks;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.Schedule;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Tasks;
using SyreRa.UI.Entities.DisplayModels.Tasks;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule;
using SyreRa.UI.Entities.Interfaces.MainTabs.Tasks;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using SyreRa.Core.Entities.Enums;
using MvvmHelpers;


namespace SyreRa.UI.Entities.PageModels.MainTabs.Tasks
{
    public class TasksPageViewModel : NavigatingViewModel, ITasksPageViewModel, INavigatingViewModel
    {
        #region Fields
        /// <summary>
        /// Last service response; null means nothing is cached, which forces a fetch on the next
        /// load whatever the refresh time.
        /// </summary>
        private TaskItemsResponse _taskItemsResponse;

        private readonly ITasksService _tasksService;

        /// <summary>
        /// Sorted copy of the fetched tasks, kept so that NavigateToTaskDetailsAsync can look up
        /// start and finish dates that the display models lack.
        /// </summary>
        private List<TaskItem> _taskItemsList;

        private readonly IPersistedDataWrapper _persistedDataHelper;

        /// <summary>
        /// Current due-date filter; its TypeId is cast to TaskItemDueDateFilterType for the service
        /// call and for the filter page.
        /// </summary>
        private SelectableItemDisplayModel _persistDueDateFilterItem;

        private TaskAssigneeFilterItem _persistedAssigneeFilterItem;
        private string _listHeaderLabelText;
        private bool _showNoMatchesFoundScreen;
        #endregion

        #region Constructor
        public TasksPageViewModel(
            ITasksService tasksService,
            IPersistedDataWrapper persistedDataHelper,
            IAnalyticsService analyticsService,
            IMessageDialogService dialogService,
            IUserDataHelper userDataHelper,
            INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
        {
            _tasksService = tasksService;
            _persistedDataHelper = persistedDataHelper;
            _taskItemsList = [];

            TasksDisplayList = [];

            RefreshTasksList = BaseCommand.FromTask(RefreshTasksListAsync);
            Retry = BaseCommand.FromTask(() => LoadDataAsync(1));
            // Load uses a 300-second window and Retry 1 second, so a normal page appearance within
            // five minutes of the last fetch reuses the cached list.
            Load = BaseCommand.FromTask(() => LoadDataAsync(300));
            NavigateToTaskDetails = BaseCommand.FromTask<TaskItemDisplayModel>(NavigateToTaskDetailsAsync);
            NavigateToTasksFilterPage = BaseCommand.FromTask(NavigateToTasksFilterPageAsync);
        }
        #endregion

        #region Properties
        public override object TransferredData
        {
            // Incoming navigation data is ignored; the filters come from persisted storage.
            set { }
        }
        protected override Task ClearModelData() => ResetUIAsync();
        public ObservableRangeCollection<TaskItemDisplayModel> TasksDisplayList { get; }
        public ICommand RefreshTasksList { get; }
          public ICommand NavigateToTaskDetails { get; }
        public ICommand NavigateToTasksFilterPage { get; }

        public string ListHeaderLabelText {
            get => _listHeaderLabelText;
            set => SetProperty(ref _listHeaderLabelText, value);
        }

        public bool ShowNoMatchesFoundScreen
        { 
            get => _showNoMatchesFoundScreen;
            set => SetProperty(ref _showNoMatchesFoundScreen, value);
        }
        #endregion

        #region Methods

        private async Task LoadDataAsync(int secondsToLoad)
        {
            IsBusy = true;
            await LoadDataInternalAsync(secondsToLoad);
            IsBusy = false;
        }

        private async Task LoadDataInternalAsync(int secondsBetweenLoads)
        {
            try
            {
                // Filters are synced before the refresh check, because a changed filter resets
                // LastRefreshTime and that reset has to be seen by NeedsToRefresh below.
                await SetTaskFilters();

                // Fetches only when both filters exist and either no response is cached or the
                // refresh window has passed; otherwise the current list and header stay as they
                // are.
                if (_persistDueDateFilterItem is not null && _persistedAssigneeFilterItem is not null && (_taskItemsResponse.IsNull() || NeedsToRefresh(TimeSpan.FromSeconds(secondsBetweenLoads))))
                {
                    // The service call runs on a worker thread through Task.Run, with the assignee
                    // id and user type from the assignee filter and the due-date type from TypeId.
                    _taskItemsResponse = await Task.Run(() => _tasksService.GetTaskItemsList( _persistedAssigneeFilterItem.ItemId, _persistedAssigneeFilterItem.AssigneeUserType, (TaskItemDueDateFilterType)_persistDueDateFilterItem.TypeId));

                    // Sorts by earliest finish date, and within the same finish date by more
                    // elapsed days first; two tasks finishing together with 5 and 2 elapsed days
                    // appear in the order 5, then 2.
                    _taskItemsList = [.. _taskItemsResponse.TaskItemsList.OrderBy(task => task.FinishDate).ThenByDescending(x => x.ElapsedDaysFromTaskCreatedDay)];

                    // The mapping also runs through Task.Run; only schedule items get a chevron,
                    // for example PercentComplete 40 gives "40%".
                    var tasksDisplayList = await Task.Run(() =>
                    {
                        return _taskItemsList.Select(task => new TaskItemDisplayModel
                        {
                            TaskId = task.ItemId,
                            FirstLabelText = task.ItemName,
                            SecondLabelText = task.ProjectName,
                            ThirdLabelText = GetFormattedThirdLabelText(task, _taskItemsResponse.ContractorDateFormat),
                            TaskItemState = task.TaskItemStateType,
                            PrimaryImageSource = GetPrimaryImageSource(task),
                            ChevronText = task.TaskItemType == ItemType.Schedule ? $"{task.PercentComplete}%" : string.Empty,
                            TaskItemType = task.TaskItemType,
                            ProjectId = task.ProjectId,
                        });
                    });

                    // The collection is replaced after the mapping returns, and the header, the
                    // no-matches flag and the refresh time are updated only after that.
                    TasksDisplayList.ReplaceRange(tasksDisplayList);
                    // The header joins the translated "Assigned" and the lower-cased "To" with the
                    // assignee text and the due-date description, separated by a dash.
                    ListHeaderLabelText =  $"{TranslateExtension.GetValue("Assigned", false)} {TranslateExtension.GetValue("To", false).ToLowerInvariant()} {_persistedAssigneeFilterItem.ItemText} - {_persistDueDateFilterItem.Description}";
                    ShowNoMatchesFoundScreen = TasksDisplayList.Count == 0;
                    LastRefreshTime = DateTime.UtcNow;
                    ShowErrorScreen = false;
                }
            }
            catch (Exception exc)
            {
                // Dropping the cached response makes the next Load or Retry fetch even if the
                // refresh window has not passed.
                _taskItemsResponse = null;
                ErrorHappened(exc);
            }
        }

        private async Task RefreshTasksListAsync()
        {
            // Uses IsRefreshing rather than IsBusy, so the pull-to-refresh indicator is the one
            // shown, and the one-second window makes the fetch run almost every time.
            IsRefreshing = true;
            await LoadDataInternalAsync(1);
            // After the reload, true is sent through the navigation helper, addressed by the two
            // schedule view-model types and tagged with the Tasks parent key.
            NavigationHelper.SendDataToModel<INewScheduleTasksPageViewModel, INewScheduleTaskDetailsPageViewModel>(true, ParentPageKey.Tasks);

            IsRefreshing = false;
            await Task.CompletedTask;
        }

        /// <summary>
        /// Clears the cached response and the assignee filter, so the next load rereads the
        /// assignee from storage and fetches again. The due-date filter object is left in place.
        /// </summary>
        private async Task ResetUIAsync()
        {
            TasksDisplayList.Clear();
            _taskItemsList.Clear();
            ShowNoMatchesFoundScreen = false;
            ListHeaderLabelText = string.Empty;
            _taskItemsResponse = null;
            _persistedAssigneeFilterItem = null;
            await Task.CompletedTask;
        }
        
        private async Task NavigateToTaskDetailsAsync(TaskItemDisplayModel taskItem)
        {
            TaskItemDetailDataTransfer taskDetailsDataTransfer = new()
            {
                TaskId = taskItem.TaskId,
                TaskItemType = taskItem.TaskItemType,
                ProjectId = taskItem.ProjectId,
            };

            // Schedule items open modally and carry the start and finish dates found in
            // _taskItemsList. If no task with that id is found, the dates are left unset.
            if (taskItem.TaskItemType == ItemType.Schedule)
            {
                TaskItem selectedTask = _taskItemsList.FirstOrDefault(task => task.ItemId == taskItem.TaskId);
                if (selectedTask is not null)
                {
                    taskDetailsDataTransfer.StartDate = selectedTask.StartDate;
                    taskDetailsDataTransfer.FinishDate = selectedTask.FinishDate;
                }

                await NavigationHelper.NavigateModalAsync<INewScheduleTaskDetailsPageViewModel>(Navigation, taskDetailsDataTransfer, true, ParentPageKey.Tasks);
            }
            else
            {
                await NavigationHelper.NavigateAsync<ITaskDetailsPageViewModel>(Navigation, ParentPageKey.Tasks, true, taskDetailsDataTransfer);
            }
        }

        private async Task NavigateToTasksFilterPageAsync()
        { 
            TaskFilterItemDataTransfer transferData = new()
            {
                AssigneeFilter = _persistedAssigneeFilterItem,
                DueDateFilterType = (TaskItemDueDateFilterType)_persistDueDateFilterItem.TypeId
            };

            // Passes the current assignee and due-date type so that the filter page can start from
            // what is in effect.
            await NavigationHelper.NavigateAsync<ITasksFilterPageViewModel>(Navigation, transferData);
        }

        private async Task<SelectableItemDisplayModel> GetPersistedDueDateFilter()
        {
            await Task.Delay(0);
           // Reads the stored due-date filter under its key, supplying an overdue-and-upcoming
           // default whose description is built from translated words.
           var persistedDueDateFilter = _persistedDataHelper.GetObject("TaskDueDateFilterV2", new SelectableItemDisplayModel
            {
                TypeId = (int)TaskItemDueDateFilterType.OverDueAndUpComing,
                Description = $"{TranslateExtension.GetValue("Overdue", false)} & {TranslateExtension.GetValue("Next", false)} 90 {TranslateExtension.GetValue("Days", false)} ",
            });
           return persistedDueDateFilter;
        }

        private async Task<TaskAssigneeFilterItem> GetPersistedAssigneeFilter()
        {
            await Task.Delay(0);
            // Reads the stored assignee filter, supplying a default of the current user, with the
            // user's type and id and the translated "Me".
            TaskAssigneeFilterItem persistedAssigneeFilter = _persistedDataHelper.GetObject("TaskAssigneeFilter", new TaskAssigneeFilterItem
            {
                AssigneeUserType = UserData.CurrentUserType,
                ItemId = UserData.UserId,
                ItemText = TranslateExtension.GetValue("Me", false),
            });
            return persistedAssigneeFilter;
        }

        private async Task SetTaskFilters()
        {
            var updatedDueDateFilter = await GetPersistedDueDateFilter();
            var updatedAssigneeFilter = await GetPersistedAssigneeFilter();

            // Only TypeId is compared, so a stored filter with the same type but different text
            // does not replace the one in use.
            if (_persistDueDateFilterItem is null || (_persistDueDateFilterItem.TypeId != updatedDueDateFilter.TypeId))
            {
                _persistDueDateFilterItem = updatedDueDateFilter;
                LastRefreshTime = DateTime.MinValue;
            }

            // Only ItemId is compared; a change of assignee user type alone keeps the old filter
            // and does not force a fetch.
            if (_persistedAssigneeFilterItem is null || (_persistedAssigneeFilterItem.ItemId != updatedAssigneeFilter.ItemId))
            {
                _persistedAssigneeFilterItem = updatedAssigneeFilter;
                LastRefreshTime = DateTime.MinValue;
            }
        }

        private string GetFormattedThirdLabelText(TaskItem taskItem, DateFormat contractorDateFormat)
        {
            // Fixed sentinel; a to-do or warranty item whose FinishDate equals it is treated as
            // having no due date.
            DateTime defaultDate = new(1753, 1, 1, 0, 0, 0);

            switch (taskItem.TaskItemType)
            {
                case ItemType.Schedule:
                    // Passes true to the date formatter when start and finish fall in different
                    // years, for example when a task starts in one year and finishes in the next.
                    bool isTaskInDifferentYears = taskItem.StartDate.Year != taskItem.FinishDate.Year;
                    return $"{taskItem.StartDate.ToString(contractorDateFormat, isTaskInDifferentYears)} {NavigatingViewModel.GetTranslation("To")} {taskItem.FinishDate.ToString(contractorDateFormat, isTaskInDifferentYears)}";
                case ItemType.CalendarEvent:
                    // Calendar events show the finish date and add a time only when it is not
                    // midnight; a finish at 14:30 adds the translated "At" and "2:30PM".
                    return $"{taskItem.FinishDate.ToString(contractorDateFormat)}{(taskItem.FinishDate.TimeOfDay.Ticks == 0 ? string.Empty : $" {NavigatingViewModel.GetTranslation("At")} {GetFormattedTime(taskItem.FinishDate)}")}";
                case ItemType.ToDo:
                case ItemType.WarrantyItem:
                    // Items with no due date show nothing once complete, the translated "Overdue"
                    // when ElapsedDaysFromTaskCreatedDay is -1, and otherwise the elapsed days,
                    // for example "Entered 3 days ago".
                    if (taskItem.FinishDate != defaultDate)
                    {
                        return taskItem.FinishDate.ToString(contractorDateFormat, false);
                    }
                    else if (taskItem.TaskItemStateType == TaskItemState.Complete)
                    {
                        return string.Empty;
                    }
                    else if (taskItem.ElapsedDaysFromTaskCreatedDay == -1)
                    {
                        return TranslateExtension.GetValue("Overdue", false);
                    }
                    else
                    {
                        return $"Entered {taskItem.ElapsedDaysFromTaskCreatedDay.ToString()} days ago";
                    }
                default:
                    return string.Empty;
            }
        }

        private string GetPrimaryImageSource(TaskItem task) => task.TaskItemType switch
        {
            ItemType.ToDo => "ic_to_dos.png",
            ItemType.Schedule => "ic_schedule.png",
            ItemType.WarrantyItem => "ic_warranty.png",
            ItemType.CalendarEvent => "ic_contacts.png",
            _ => string.Empty
        };

        /// <summary>
        /// The invariant culture keeps the AM/PM marker the same whatever the device language, for
        /// example "9:05AM".
        /// </summary>
        private string GetFormattedTime(DateTime date) => date.ToString("h:mmtt", CultureInfo.InvariantCulture);

        void INavigatingViewModel.ReceiveData<T>(object dataToReceive)
        {
            // A message from the schedule calendar or the new schedule task details page always
            // marks the list stale. One from task details or add/edit schedule task does so only
            // when the payload is the bool true.
            if (typeof(T) == typeof(IScheduleCalendarPageViewModel) ||
                typeof(T) == typeof(INewScheduleTaskDetailsPageViewModel) ||
                ((typeof(T) == typeof(ITaskDetailsPageViewModel) || typeof(T) == typeof(IAddEditScheduleTaskPageViewModel)) && (dataToReceive is bool timeToRefresh && timeToRefresh)))
            {
                LastRefreshTime = DateTime.MinValue;
            }
        }

        bool INavigatingViewModel.IsBusy { get => IsBusy; set => IsBusy = value; }
        #endregion
    }
}
