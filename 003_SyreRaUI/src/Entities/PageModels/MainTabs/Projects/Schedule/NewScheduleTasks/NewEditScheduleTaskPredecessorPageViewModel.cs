/*
 * Edits or deletes one predecessor link of a schedule task. The TransferredData setter stores the
 * project id, the task and the predecessor, then fills the display fields and both picker lists.
 * Those stored values must be set before any command runs. The update and delete commands change
 * the task's PredecessorList in memory and send the whole task to the schedule service. When the
 * save gets a result without the general error code, the page sends data to the task details page
 * model and pops back to that page.
 */
using System.Windows.Input;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests.Projects.Schedule;
using SyreRa.Core.Entities.Responses.Projects.Schedule;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Constants;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.Schedule;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using MvvmHelpers;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Schedule.NewScheduleTasks;

public class NewEditScheduleTaskPredecessorPageViewModel : NavigatingViewModel, INewEditScheduleTaskPredecessorPageViewModel
{
    public ObservableRangeCollection<SelectableItemDisplayModel> PredecessorTypeList { get; set; } = new();
    public ObservableRangeCollection<SelectableItemDisplayModel> PredecessorLagLeadSource { get; set; } = new();
    /// <summary>
    /// Holds the lag magnitude only. Its sign is held by SelectedLagLeadType.
    /// </summary>
    private int _days;

    private ScheduleTaskPredecessor _predecessorToEdit;
    private SelectableItemDisplayModel _selectedPredecessorType;
    private SelectableItemDisplayModel _selectedLagLeadType;
    private bool _isDeletePredecessorButtonVisible;
    private string _predecessorName;
    private string _predecessorDates;
    private string _workdays;
    private readonly IScheduleService _scheduleService;
    private readonly IMessageDialogService _dialogService;
    private ScheduleTaskDetailItem _scheduleTaskToEdit;
    private int _projectId;
    private readonly IValidationHelper _validationHelper;
    private string _title;
    private string _subTitle;

    public NewEditScheduleTaskPredecessorPageViewModel(
        IValidationHelper validationHelper,
        IScheduleService scheduleService,
        IAnalyticsService analyticsService,
        IMessageDialogService dialogService,
        IUserDataHelper userDataHelper,
        INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _validationHelper = validationHelper;
        _dialogService = dialogService;
        _scheduleService = scheduleService;

        // Load and Retry run the same method, which loads nothing itself. The page data arrives
        // only through TransferredData.
        Load = BaseCommand.FromTask(async () =>
        {
            await LoadDataAsync();
        });

        Retry = BaseCommand.FromTask(async () =>
        {
            await LoadDataAsync();
        });

        DeletePredecessor = BaseCommand.FromTask(async () =>
        {
           await DeletePredecessorAsync();
        });

        UpdatePredecessor = BaseCommand.FromTask(async () =>
        {
             await UpdatePredecessorAsync();
        });
    }

    public int Days
    {
        get => _days;
        set => SetProperty(ref _days, value);
    }

    public bool IsDeletePredecessorButtonVisible
    {
        get => _isDeletePredecessorButtonVisible;
        set => SetProperty(ref _isDeletePredecessorButtonVisible, value);
    }

    public ICommand DeletePredecessor { get; }

    public SelectableItemDisplayModel SelectedPredecessorType
    {
        get => _selectedPredecessorType;
        set => SetProperty(ref _selectedPredecessorType, value);
    }

    public SelectableItemDisplayModel SelectedLagLeadType
    {
        get => _selectedLagLeadType;
        set => SetProperty(ref _selectedLagLeadType, value);
    }

    public string PredecessorName
    {
        get => _predecessorName;
        set => SetProperty(ref _predecessorName, value);
    }

    public string Workdays
    {
        get => _workdays;
        set => SetProperty(ref _workdays, value);
    }

    public string PageTitle
    {
        get => _title;
        set => SetProperty(ref _title, value);
    }

    public string PageSubTitle
    {
        get => _subTitle;
        set => SetProperty(ref _subTitle, value);
    }

    public string PredecessorDates
    {
        get => _predecessorDates;
        set => SetProperty(ref _predecessorDates, value);
    }

    public ICommand UpdatePredecessor { get; }

    public override object TransferredData
    {
        set
        {
            // Values of any other type are ignored, and the previous state stays.
            if (value is not EditScheduleTaskPredecessorDataTransfer transferData)
                return;
            SetUIElements(transferData);
        }
    }

    /// <summary>
    /// Resets only the delete button visibility. The other fields keep their values until the next
    /// TransferredData.
    /// </summary>
    protected override Task ClearModelData() => ResetUIAsync();

    private async Task ResetUIAsync()
    {
        IsDeletePredecessorButtonVisible = false;
        await Task.CompletedTask;
    }
    private async Task LoadDataAsync()
    {
        // Only clears the busy state and marks loading complete.
        IsBusy = false;
        LoadCompleted = true;
        await Task.CompletedTask;
    }

    private void SetUIElements(EditScheduleTaskPredecessorDataTransfer transferData)
    {
        _projectId = transferData.ProjectId;
        _scheduleTaskToEdit = transferData.ScheduleTaskToEdit;
        _predecessorToEdit = transferData.PredecessorToAddEdit;
        // An id of -1 hides delete, and CheckIfPredecessorHasChanged always reports it as changed.
        IsDeletePredecessorButtonVisible = _predecessorToEdit.PredecessorId != -1;
        PredecessorName = $"{_predecessorToEdit.FromSequenceNumber} - {_predecessorToEdit.FromTaskName}";
        PredecessorDates = BuildPredecessorDates(_predecessorToEdit);
        // Any count of 1 or less, including 0, uses the singular "Day" translation. For example,
        // WorkDays 3 gives "3 " plus the "Days" translation.
        Workdays = $"{_predecessorToEdit.WorkDays} {(_predecessorToEdit.WorkDays > 1 ? GetTranslation("Days") : GetTranslation("Day"))}";
        PageTitle = GetTranslation("EditPredecessor");
        PageSubTitle = _scheduleTaskToEdit.TaskName;      
        // For example, a Lag of -2 gives Days 2, and AssignSelectedLagLeadType then selects "-".
        Days = Math.Abs(_predecessorToEdit.Lag);
       // Both lists must be built before the Assign calls, because those calls look up items in
       // them. First throws if no item matches the stored type.
       BuildPredecessorTypeList();
        BuildLagLeadTypeList();
        AssignSelectedPredecessorType(_predecessorToEdit.PredecessorType);
        AssignSelectedLagLeadType(_predecessorToEdit.Lag);
    }

    private string BuildPredecessorDates(ScheduleTaskPredecessor taskPredecessor)
    {
        // The year is passed to both dates only when start and finish fall in different years.
        var addYear = taskPredecessor.FromTaskStartDate.Year != taskPredecessor.FromTaskFinishDate.Year;
        var startDate = taskPredecessor.FromTaskStartDate.ToString(UserInfo.DateFormat, addYear);
        // When start and finish are on the same calendar day, a single date is shown.
        if (taskPredecessor.FromTaskStartDate.Date == taskPredecessor.FromTaskFinishDate.Date)
            return startDate;
        var finishDate = taskPredecessor.FromTaskFinishDate.ToString(UserInfo.DateFormat, addYear);
        return startDate + " - " + finishDate;
    }

    private void BuildPredecessorTypeList()
    {
        // Each TypeId is cast to and from PredecessorType, so the ids must match the enum's
        // integer values. The list order is the display order, not the id order.
        var predecessorTypeList = new List<SelectableItemDisplayModel>()
        {
            new() { Description = "Finish-Start", TypeId = 2 },
            new() { Description = "Start-Finish", TypeId = 1 },
            new() { Description = "Start-Start", TypeId = 0 },
            new() { Description = "Finish-Finish", TypeId = 3 }
        };
        PredecessorTypeList.ReplaceRange(predecessorTypeList);
    }

    private void BuildLagLeadTypeList()
    {
        // AssignSelectedLagLeadType picks these by index, so "+" (TypeId 0) must stay first and
        // "-" (TypeId 1) second.
        List<SelectableItemDisplayModel> leadLagList = new()
        {
            new SelectableItemDisplayModel { Description = "+", TypeId = 0 },
            new SelectableItemDisplayModel { Description = "-", TypeId = 1 }
        };
        PredecessorLagLeadSource.ReplaceRange(leadLagList);
    }

    private void AssignSelectedPredecessorType(PredecessorType predecessorType)
    {
        SelectedPredecessorType = PredecessorTypeList.First(x=>x.TypeId == (int)predecessorType);
    }

    private void AssignSelectedLagLeadType(int days)
    {
        // A zero lag gets "+".
        SelectedLagLeadType = days >= 0 ? PredecessorLagLeadSource[0] : PredecessorLagLeadSource[1];
    }

    private async Task DisplayErrorAlert()
    {
        await DisplayMessage(GetTranslation("Oops_Error_Title"),
                             GetTranslation("Error_Saving_Schedule")
        );
    }

    private async Task UpdatePredecessorAsync()
    {
        // For an existing predecessor with no edits, the page just navigates back without saving.
        if (!CheckIfPredecessorHasChanged())
        {
            await NavigationHelper.PopToAsync<INewScheduleTaskDetailsPageViewModel>(
                Navigation,
                false,
                ParentPage,
                false);
            return;
        }
        
        _predecessorToEdit.PredecessorType = (PredecessorType)SelectedPredecessorType.TypeId;
        // For example, Days 3 with "-" selected stores Lag -3.
        _predecessorToEdit.Lag = SelectedLagLeadType.TypeId == 0 ? Days : -Days;

        // Removes every entry with this id and then appends the edited one. The replaced
        // predecessor therefore moves to the end of the list.
        _scheduleTaskToEdit.PredecessorList.RemoveAll(pd=>pd.PredecessorId == _predecessorToEdit.PredecessorId);
        _scheduleTaskToEdit.PredecessorList.Add(_predecessorToEdit);
        
        await SaveScheduleTaskWithUpdatedPredecessorsAsync();
    }

    private bool CheckIfPredecessorHasChanged()
    {
        if (_predecessorToEdit.PredecessorId == -1)
            return true;
        
        // Maps the stored lag sign to the lag/lead TypeId: 0 for a non-negative lag, 1 for a
        // negative one.
        var leadLag = _predecessorToEdit.Lag >= 0 ? 0 : 1;
        // Reports a change if the days or the type differ, or if the sign differs. For example,
        // with a stored Lag of 2, Days 2, the same type and "-" selected, leadLag is 0 against
        // TypeId 1, so it returns true.
        return !(Days == Math.Abs(_predecessorToEdit.Lag)
                 && SelectedPredecessorType.TypeId == (int)_predecessorToEdit.PredecessorType)
                 || !(SelectedLagLeadType.TypeId == leadLag);
    }

    private async Task SaveScheduleTaskWithUpdatedPredecessorsAsync()
    {
        // The whole task, with its current predecessor list, is sent in the request, not just the
        // changed link.
        var updateScheduleTaskRequest = new UpdateScheduleTaskItemRequest
        {
            ScheduleTask = _scheduleTaskToEdit,
            ProjectId = _projectId,
            UpdateDependentTasks = true,
            IsPublishScheduleRequired = true,
            AddTaskBelowOId = -1
        };

        try
        {
            // LoadCompleted is cleared and IsBusy set while the request runs. The finally block
            // restores both on every path, including the early return.
            LoadCompleted = false;
            IsBusy = true;
            var result = await _scheduleService.UpdatePublishedScheduleTask(updateScheduleTaskRequest);
            // A null result or the general error code shows the generic alert. The page then stays
            // open without notifying or navigating.
            if (result == null || result.ValidationErrorList.Any(i=>i == PresentationConstants.ErrorCodes.GeneralExceptionErrorCode))
            {
                await DisplayErrorAlert();
                return;
            }
            // A validation error shows the message for the first error code, but execution still
            // continues to notify the details page and navigate back.
            if (result.ValidationError)
            {
                var errorMessage = _validationHelper.GetSchedulingErrorMessage(result.ValidationErrorList.FirstOrDefault());
                await DisplayMessage(errorMessage.Title, errorMessage.Content);
            }

            // Passes true to the details page model through the navigation helper before popping
            // back to it.
            NavigationHelper.SendDataToModel<IAddEditScheduleTaskPageViewModel, INewScheduleTaskDetailsPageViewModel>(
                true,
                ParentPage);
            
            await NavigationHelper.PopToAsync<INewScheduleTaskDetailsPageViewModel>(
                Navigation,
                false,
                ParentPage,
                false);
        }
        catch (Exception)
        {
            await DisplayErrorAlert();
        }
        finally
        {
            LoadCompleted = true;
            IsBusy = false;
        }
    }

    private async Task DeletePredecessorAsync()
    {
        // Nothing changes unless the user confirms.
        bool confirmDelete = await _dialogService.ConfirmAsync(
            GetTranslation("Delete_Predecessor"),
            GetTranslation("Delete_Predecessor_Relationship_DialogMessage"),
            GetTranslation("Delete"),
            GetTranslation("Cancel"));

        if (!confirmDelete)
            return;

        // The removal happens in memory before the save and is not undone if the save fails.
        _scheduleTaskToEdit.PredecessorList.RemoveAll(x=>x.PredecessorId == _predecessorToEdit.PredecessorId);
        await SaveScheduleTaskWithUpdatedPredecessorsAsync();
    }
}
