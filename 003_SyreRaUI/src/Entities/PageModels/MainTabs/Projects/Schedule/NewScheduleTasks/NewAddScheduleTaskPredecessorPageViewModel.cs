/*
 * Lets the user pick a schedule task to become a new predecessor of the task being edited.
 * TransferredData supplies the project id, the preselected task id and the task being edited. Load
 * or Retry then fetches the project's tasks, drops ineligible ones, caches the rest and shows them
 * as selectable display models. Search filters that cache by name without fetching again. Tapping
 * an item builds a finish-to-start predecessor and navigates to the edit-predecessor page with it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.TasksService;
using SyreRa.Core.Entities.Responses.Projects.Schedule;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.Schedule;
using SyreRa.UI.Entities.DisplayModels.Projects.NewScheduleTasks;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using MvvmHelpers;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Schedule.NewScheduleTasks;

[SuppressMessage("Performance", "CA1822", Justification = "XmlParser Binding")]
public class NewAddScheduleTaskPredecessorPageViewModel : SyreRaSearchViewModel, INewAddScheduleTaskPredecessorPageViewModel
{
    private readonly ITasksServiceRepository _tasksServiceRepository;

    private int _projectId;
    private List<ScheduleTaskItem> _allScheduleResults = new ();
    private int _selectedTaskId;
    private ScheduleTaskDetailItem? _scheduleTaskToEdit;
    private bool _showNoPredecessorsScreen;

    public NewAddScheduleTaskPredecessorPageViewModel(ITasksServiceRepository tasksServiceRepository, IAnalyticsService analyticsService, IMessageDialogService dialogService, IUserDataHelper userDataHelper, INavigationHelper navigationHelper)
        : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        // Load and Retry differ only in the refresh argument: Load passes the shared
        // ClientConstants value, while Retry passes 1.
        Load = BaseCommand.FromTask(async () => await LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds));
        Retry = BaseCommand.FromTask(async () => await LoadDataAsync(1));
        _tasksServiceRepository = tasksServiceRepository;
        ScheduleTasksList = [];
        NavigateToEditPredecessor = BaseCommand.FromTask<ScheduleTaskPredecessorListItemDisplayModel>(async x => await NavigateToEditPredecessorAsync(x));
    }

    /// <summary>
    /// Explicit interface property that forwards to the base IsBusy, so the navigation interface
    /// and bindings share one flag.
    /// </summary>
    bool INavigatingViewModel.IsBusy { get => IsBusy; set => IsBusy = value; }

    public ObservableRangeCollection<ScheduleTaskPredecessorListItemDisplayModel> ScheduleTasksList { get; set; }

    public ICommand NavigateToEditPredecessor { get; }

    public bool ShowNoPredecessorsScreen
    {
        get => _showNoPredecessorsScreen;
        set => SetProperty(ref _showNoPredecessorsScreen, value);
    }

    public override object TransferredData
    {
        set
        {
            // Values of any other type are ignored, and the previously stored ids and task stay in
            // place.
            if (value is AddScheduleTaskBelowAndPredecessorDataTransfer transferredData)
            {
                _projectId = transferredData.ProjectId;
                _selectedTaskId = transferredData.SelectedTaskId;
                _scheduleTaskToEdit = transferredData.ScheduleTaskItemToEdit;
            }
        }
    }

    private async Task LoadDataAsync(int secondsToRefresh)
    {
        // Errors are caught inside LoadDataInternalAsync, so IsBusy and LoadCompleted are reset
        // here even when the fetch fails.
        LoadCompleted = false;
        IsBusy = true;
        await LoadDataInternalAsync(secondsToRefresh);
        IsBusy = false;
        LoadCompleted = true;
        await Task.CompletedTask;
    }

    private async Task LoadDataInternalAsync(int secondsToRefresh)
    {
        try
        {
            var scheduleTaskResponse = await _tasksServiceRepository.GetScheduleTaskItemsList(_projectId, TaskItemDueDateFilterType.All, secondsToRefresh);
            // Reached only after the repository call returns; an exception skips it and goes to
            // ErrorHappened instead.
            ShowErrorScreen = false;

            // Removes the edited task itself and every task already linked to it as a predecessor.
            // For example, editing task 7 with an existing predecessor from task 3, fetched ids 3,
            // 5 and 7 leave only 5. The edited task must have been transferred first; if it is
            // null, the exception is caught below.
            _allScheduleResults = scheduleTaskResponse.ScheduleTaskItemsList
                .Where(x => x.Id != _scheduleTaskToEdit!.TaskId && !_scheduleTaskToEdit.PredecessorList.Exists(y => y.FromTaskOId == x.Id))
                .ToList();

            BuildScheduleTasks(_allScheduleResults ?? new List<ScheduleTaskItem>());
            // BuildScheduleTasks only fills the list when there are items, so this unconditional
            // replace also clears stale items when the filtered result is empty.
            ScheduleTasksList.ReplaceRange(_allScheduleResults?.Select(GetSelectableItemDisplayModel) ?? []);
        }
        catch (Exception e)
        {
            ErrorHappened(e);
        }
    }

    private ScheduleTaskPredecessorListItemDisplayModel GetSelectableItemDisplayModel(ScheduleTaskItem scheduleTask)
    {
        // IsSelected compares against _selectedTaskId, which holds either the transferred id or
        // the last tapped item.
        var displayModel = new ScheduleTaskPredecessorListItemDisplayModel
        {
            ItemId = scheduleTask.Id,
            FirstLabelText = $"{scheduleTask.SequenceNumber} - {scheduleTask.Name}",
            SecondLabelText = BuildPredecessorDates(scheduleTask),
            ThirdLabelText = $"{scheduleTask.WorkDays} {(scheduleTask.WorkDays > 1 ? GetTranslation("Days") : GetTranslation("Day"))}",
            IsSelected = _selectedTaskId == scheduleTask.Id,
            TaskItemState = scheduleTask.TaskState,
        };
        return displayModel;
    }

    private string BuildPredecessorDates(ScheduleTaskItem scheduleTask)
    {
        // The year flag is true only when start and finish fall in different years, such as a task
        // running from late December into January. A task starting and finishing on the same date
        // shows a single date.
        var needsYear = scheduleTask.StartDate.Year != scheduleTask.FinishDate.Year;
        var startDateText = scheduleTask.StartDate.ToString(UserInfo.DateFormat, needsYear);
        if (scheduleTask.StartDate.Date == scheduleTask.FinishDate.Date)
        {
            return startDateText;
        }

        var finishDateText = scheduleTask.FinishDate.ToString(UserInfo.DateFormat, needsYear);

        return $"{startDateText} - {finishDateText}";
    }

    protected override async Task PerformSearchAsync(string searchBarText)
    {
        // Non-empty text keeps cached tasks whose Name contains it, ignoring case. The repository
        // is not called again.
        if (searchBarText.IsEmpty())
        {
            BuildScheduleTasks(_allScheduleResults);
        }
        else
        {
            var scheduleTasks = _allScheduleResults?
                .Where(x => x.Name.Contains(searchBarText, StringComparison.OrdinalIgnoreCase))
                .ToList();

            BuildScheduleTasks(scheduleTasks);
        }

        await Task.CompletedTask;
    }

    private void BuildScheduleTasks(List<ScheduleTaskItem>? scheduleTasks)
    {
        // In the empty case, the choice of screen depends on the search text. With no text, the
        // no-predecessors screen shows; with text, the no-matches screen shows. The list is not
        // replaced in this branch.
        if (scheduleTasks == null || !scheduleTasks.Any())
        {
            ShowNoPredecessorsScreen = string.IsNullOrEmpty(SearchBarText);
            ShowNoMatchesFoundScreen = !string.IsNullOrEmpty(SearchBarText);
        }
        else
        {
            ShowNoPredecessorsScreen = false;
            ShowNoMatchesFoundScreen = false;
            ScheduleTasksList.ReplaceRange(scheduleTasks.Select(GetSelectableItemDisplayModel));
        }
    }

    protected override async Task CancelSearchAsync()
    {
        // The text is cleared before searching, so BuildScheduleTasks sees an empty SearchBarText
        // and picks the no-predecessors screen over no-matches.
        SearchBarText = string.Empty;
        await PerformSearchAsync(string.Empty);
        await Task.CompletedTask;
    }

    /// <summary>
    /// This page has no filter page, so the override just completes.
    /// </summary>
    protected override async Task NavigateToFilterPageAsync()
    {
        await Task.CompletedTask;
    }

    private async Task NavigateToEditPredecessorAsync(ScheduleTaskPredecessorListItemDisplayModel selectedModel)
    {
        // Marks the tapped row selected in place. Storing _selectedTaskId keeps that selection
        // when display models are rebuilt by a later search.
        var existingSelectedTask = ScheduleTasksList.FirstOrDefault(task => task.ItemId == selectedModel.ItemId);
        if (existingSelectedTask != null)
        {
            existingSelectedTask.IsSelected = true;
        }

        _selectedTaskId = selectedModel.ItemId;
        var scheduleTask = _allScheduleResults?.First(x => x.Id == selectedModel.ItemId);
        var dataTransfer = new EditScheduleTaskPredecessorDataTransfer();
        if (scheduleTask != null)
        {
            // New predecessor runs from the picked task to the edited task, using finish-to-start,
            // zero lag and PredecessorId -1.
            dataTransfer.PredecessorToAddEdit = new ScheduleTaskPredecessor
            {
                PredecessorId = -1,
                FromTaskName = scheduleTask.Name,
                FromTaskStartDate = scheduleTask.StartDate,
                FromTaskFinishDate = scheduleTask.FinishDate,
                ToSequenceNumber = _scheduleTaskToEdit!.SequenceNumber,
                FromSequenceNumber = scheduleTask.SequenceNumber,
                Lag = 0,
                PredecessorType = PredecessorType.FinishToStart,
                ToTaskOId = _scheduleTaskToEdit!.TaskId,
                FromTaskOId = scheduleTask.Id,
                WorkDays = scheduleTask.WorkDays,
            };

            dataTransfer.ScheduleTaskToEdit = _scheduleTaskToEdit;
            dataTransfer.ProjectId = _projectId;
        }

        // If scheduleTask is null, the transfer object is sent without a predecessor, project id
        // or edited task.
        await NavigationHelper.NavigateAsync<INewEditScheduleTaskPredecessorPageViewModel>(Navigation, ParentPage, false, dataTransfer);
    }
}
