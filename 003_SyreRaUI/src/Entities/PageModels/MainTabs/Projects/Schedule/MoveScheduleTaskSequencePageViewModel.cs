/*
 * Lets the user pick a schedule task from a project's task list, which leaves out the task passed
 * in, and hands the pick back to the add/edit task page. TransferredData sets the project and task
 * ids and marks cached data stale when the project changes. Load fetches all tasks, including
 * milestones, sorts them by sequence number and keeps them in _allScheduleResults, which search
 * and cancel filter and rebuild the visible list from. Tapping a row toggles a single selection
 * whose id lives in _selectedTaskId, and NavigateToAddEditScheduleTask sends that row back and
 * pops the page. ClearModelData resets both ids to -1 and turns search off.
 */
using System.Windows.Input;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Projects.Schedule;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.Schedule;
using SyreRa.UI.Entities.DisplayModels.Projects.ScheduleTasks;
using SyreRa.UI.Entities.Extensions.MainTabs.Projects.Schedule;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule;
using SyreRa.UI.Entities.Interfaces.Navigation;
using MvvmHelpers;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Schedule;

public class MoveScheduleTaskSequencePageViewModel : SyreRaSearchViewModel, IMoveScheduleTaskSequencePageViewModel
{
    /// <summary>
    /// Sorted list from the last successful fetch, without the task that was passed in. It stays
    /// null until a load succeeds, and search builds filtered lists from it without changing it.
    /// </summary>
    private List<ScheduleTaskItem> _allScheduleResults;
    private readonly IScheduleService _scheduleService;
    private int _projectId;
    /// <summary>
    /// Starts as the id of the task passed in. After that it holds the id of the row the user
    /// selected, or -1 when nothing is selected or after a reset.
    /// </summary>
    private int _selectedTaskId;

    private bool _showNoItemsScreen;

    public MoveScheduleTaskSequencePageViewModel(IScheduleService scheduleService, IAnalyticsService analyticsService,
        IMessageDialogService dialogService, IUserDataHelper userDataHelper,
        INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper,
        navigationHelper)
    {
        _scheduleService = scheduleService;
        // Load reuses data refreshed within the configured interval; Retry passes 1 second, so its
        // refresh check accepts only data fetched in the last second.
        Load = BaseCommand.FromTask(async () => await LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds));
        Retry = BaseCommand.FromTask(async () => await LoadDataAsync(1));
        HandleScheduleTaskSelected =
            BaseCommand.FromTask<ScheduleTaskDetailListItemDisplayModel>(async x => await HandleSelectedScheduleTaskAsync(x));
        NavigateToAddEditScheduleTask = BaseCommand.FromTask(async () => await NavigateToAddEditScheduleTaskAsync());
    }

    public ObservableRangeCollection<ScheduleTaskDetailListItemDisplayModel> ScheduleTasksList { get; set; } = [];

    public ICommand HandleScheduleTaskSelected { get; }

    public ICommand NavigateToAddEditScheduleTask { get; }

    public bool ShowNoItemsScreen
    {
        get => _showNoItemsScreen;
        set => SetProperty(ref _showNoItemsScreen, value);
    }

    public override object TransferredData
    {
        set
        {
            if (value is not MoveScheduleTaskSequenceDataTransfer passedData)
                return;

            // Setting MinValue makes the cached list look old to the refresh check, so another
            // project's tasks are not shown from cache. The same project keeps its cache.
            if (_projectId != passedData.ProjectId)
                LastRefreshTime = DateTime.MinValue;

            _projectId = passedData.ProjectId;
            _selectedTaskId = passedData.SelectedTaskId;
        }
    }

    protected override Task ClearModelData()
    {
        return ResetUIAsync();
    }

    private async Task LoadDataAsync(int secondsToRefresh)
    {
        // LoadDataInternalAsync catches its own exceptions, so LoadCompleted and IsBusy are always
        // restored after it.
        LoadCompleted = false;
        IsBusy = true;
        ShowErrorScreen = false;
        CanPerformSearch = true;

        await LoadDataInternalAsync(secondsToRefresh);

        LoadCompleted = true;
        IsBusy = false;
    }

    private async Task LoadDataInternalAsync(int secondsToRefresh)
    {
        try
        {
            if (NeedsToRefresh(TimeSpan.FromSeconds(secondsToRefresh)))
            {
                var scheduleTaskResponse =
                    await _scheduleService.GetAllScheduleTaskItemsIncludingMileStones(_projectId);

                // Example: tasks with sequence numbers 3, 1 and 2, where the task numbered 2 is
                // the one passed in, become the list 1, 3.
                _allScheduleResults = scheduleTaskResponse.ScheduleTaskItemsList
                    .Where(c => c.Id != _selectedTaskId)
                    .OrderBy(task => task.SequenceNumber).ToList();

                BuildScheduleTasks(_allScheduleResults);

                LastRefreshTime = DateTime.UtcNow;
                CanPerformSearch = true;
            }
        }
        catch (Exception e)
        {
            // A failure leaves the previous list and LastRefreshTime unchanged, so the next Load
            // tries the fetch again.
            ErrorHappened(e);
        }

        await Task.CompletedTask;
    }

    private async Task ResetUIAsync()
    {
        ScheduleTasksList.Clear();
        // Using -1 means a later TransferredData with any real project id differs, which marks the
        // cache stale.
        _projectId = _selectedTaskId =  -1;
        CanPerformSearch = false;
        await Task.CompletedTask;
    }


    protected override async Task PerformSearchAsync(string searchBarText)
    {
        if (!CanPerformSearch)
            return;

        // Blank text restores the full list. Otherwise matching is a case-insensitive substring
        // test on Name, so "roof" matches "Roof Repair". A null _allScheduleResults yields null,
        // which BuildScheduleTasks treats as empty.
        var searchedResults = (!searchBarText.IsBlank()
            ? _allScheduleResults?.Where(x =>
                x.Name.Contains(searchBarText, StringComparison.InvariantCultureIgnoreCase)).ToList()
            : _allScheduleResults);

        BuildScheduleTasks(searchedResults);

        await Task.CompletedTask;
    }

    private void BuildScheduleTasks(List<ScheduleTaskItem> scheduleTasks)
    {
        // The search text decides which empty screen shows. Empty text means the project has no
        // tasks; any text means the search found no matches.
        if (scheduleTasks == null || !scheduleTasks.Any())
        {
            ShowNoItemsScreen = string.IsNullOrEmpty(SearchBarText);
            ShowNoMatchesFoundScreen = !string.IsNullOrEmpty(SearchBarText);
        }
        else
        {
            ShowNoItemsScreen = false;
            ShowNoMatchesFoundScreen = false;
            // Each row is marked selected when its id equals _selectedTaskId, so a selection
            // survives searching and cancelling.
            ScheduleTasksList.ReplaceRange(scheduleTasks.Select(x =>
                x.GetScheduleTaskDetailListItemDisplayModel(_selectedTaskId == x.Id, UserInfo.DateFormat)));
        }
    }

    protected override async Task CancelSearchAsync()
    {
        SearchBarText = string.Empty;
        BuildScheduleTasks(_allScheduleResults);
        await Task.CompletedTask;
    }

    protected override async Task NavigateToFilterPageAsync()
    {
        await Task.CompletedTask;
    }

    private async Task NavigateToAddEditScheduleTaskAsync()
    {
        // Looks only in the rows now shown. If nothing is selected, or a search hides the selected
        // row, an empty model is sent back.
        var existingSelectedTask = ScheduleTasksList.FirstOrDefault(x => x.ItemId == _selectedTaskId);
        var selectedModel = new ScheduleTaskDetailListItemDisplayModel();

        if (existingSelectedTask != null)
        {
            selectedModel.PrimaryText = existingSelectedTask.PrimaryText ?? "";
            selectedModel.ItemId = existingSelectedTask.ItemId;
        }

        NavigationHelper.SendDataToModel<IMoveScheduleTaskSequencePageViewModel, IAddEditScheduleTaskPageViewModel>(
            selectedModel, ParentPage);

        await NavigationHelper.PopAsync(Navigation, false);
    }

    private async Task HandleSelectedScheduleTaskAsync(ScheduleTaskDetailListItemDisplayModel selectedModel)
    {
        // Only one row stays selected: any other selected row is cleared before the tapped row is
        // toggled. Tapping the selected row again deselects it and sets the id to -1.
        var existingSelectedTask = ScheduleTasksList.FirstOrDefault(task =>
            task.IsSelected && task.ItemId != selectedModel.ItemId);
        if (existingSelectedTask != null)
            existingSelectedTask.IsSelected = false;

        selectedModel.IsSelected = !selectedModel.IsSelected;
        _selectedTaskId = selectedModel.IsSelected ? selectedModel.ItemId : -1;

        await Task.CompletedTask;
    }

    public override void ReceiveData<T>(object dataToReceive)
    {
        // A bool sent from the calendar or add/edit page marks the cached tasks stale, so the next
        // Load fetches them again.
        if ((typeof(T) == typeof(IScheduleCalendarPageViewModel) ||
             typeof(T) == typeof(IAddEditScheduleTaskPageViewModel)) && dataToReceive is bool)
            LastRefreshTime = DateTime.MinValue;
    }
}
