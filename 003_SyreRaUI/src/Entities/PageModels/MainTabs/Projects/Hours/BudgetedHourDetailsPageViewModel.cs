/*
 * Shows one budgeted hour's estimated, worked and remaining hours and its notes, saves edited
 * notes, and opens a page for the estimated hours. The hour arrives through TransferredData and is
 * kept in one object that load, save and navigation all read; a save writes the edited notes into
 * it before sending it with the current project's id. BlockExecutingAppearingCommand links these
 * steps: saving and leaving for the estimated hours page set it, so the next appearing load keeps
 * the shown values, and a new transfer or a successful save clears it. The save result decides
 * whether the page closes, returns to the projects page or only shows a message.
 */
using System.Windows.Input;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Projects.Hours;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Hours;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Hours;

public class BudgetedHourDetailsPageViewModel : NavigatingViewModel, IBudgetedHourDetailsPageViewModel
{
    private readonly IBudgetedHoursService _budgetedHoursService;
    private readonly ICurrentProjectHelper _currentProjectHelper;
    private readonly IValidationHelper _validationHelper;

    public BudgetedHourDetailsPageViewModel(
        IBudgetedHoursService budgetedHoursService,
        ICurrentProjectHelper currentProjectHelper,
        IValidationHelper validationHelper,
        IAnalyticsService analyticsService,
        IMessageDialogService dialogService,
        IUserDataHelper userDataHelper,
        INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _budgetedHoursService = budgetedHoursService;
        _currentProjectHelper = currentProjectHelper;
        _validationHelper = validationHelper;

        // Load and Retry share one path, so a retry repeats the whole load, the block check
        // included.
        Load = BaseCommand.FromTask(LoadDataAsync);
        Retry = BaseCommand.FromTask(LoadDataAsync);
        NavigateToBudgetEstimatedHoursPage = BaseCommand.FromTask(NavigateToBudgetEstimatedHoursPageAsync);
        UpdateBudgetHour = BaseCommand.FromTask(UpdateBudgetHourAsync);
    }

    private decimal _estimatedHours;
    public decimal EstimatedHours
    {
        get => _estimatedHours;
        set => this.SetProperty(ref _estimatedHours, value);
    }

    private decimal _workedHours;
    public decimal WorkedHours
    {
        get => _workedHours;
        set => this.SetProperty(ref _workedHours, value);
    }

    private decimal _remainingHours;
    public decimal RemainingHours
    {
        get => _remainingHours;
        set => this.SetProperty(ref _remainingHours, value);
    }

    private string _notes;

    public string Notes
    {
        get => _notes;
        set => this.SetProperty(ref _notes, value);
    }

    private string _pageTitle;
    public string PageTitle
    {
        get => _pageTitle;
        set => this.SetProperty(ref _pageTitle, value);
    }

    public ICommand NavigateToBudgetEstimatedHoursPage { get; }
    public ICommand UpdateBudgetHour { get; }

    /// <summary>
    /// Set only through TransferredData and null until then; the save writes the edited Notes into
    /// it before sending it.
    /// </summary>
    private BudgetHourDetails _budgetHourDetails;

    public override object TransferredData
    {
        set
        {
            if (value is not BudgetHourDetails budgetHourDetails) return;

            _budgetHourDetails = budgetHourDetails;
            // A save that failed left the reload blocked; the hour opened loads its own values.
            BlockExecutingAppearingCommand = false;
        }
    }

    /// <summary>
    /// Nothing is cleared here, so the shown values stay until a later load copies new ones.
    /// </summary>
    protected override Task ClearModelData() => Task.CompletedTask;

    private async Task LoadDataAsync()
    {
        // LoadDataInternalAsync catches every exception, so both flags are always restored after
        // the await.
        LoadCompleted = false;
        IsBusy = true;
        await LoadDataInternalAsync();
        LoadCompleted = true;
        IsBusy = false;
    }

    private async Task LoadDataInternalAsync()
    {
        try
        {
            // The page clears its title when it disappears, so each load sets it, the skipped
            // reload too. Throws when no details were transferred; the catch hands that to
            // ErrorHappened instead of letting it escape the command.
            PageTitle = _budgetHourDetails.AccountingCodeDisplayName;

            // Set by a save or by leaving for the estimated hours page; it skips copying values
            // once and then clears itself. For example, coming back from the estimated hours page
            // keeps the values as shown, and the load after that copies them from the details
            // again.
            if (BlockExecutingAppearingCommand)
            {
                BlockExecutingAppearingCommand = false;
                return;
            }

            EstimatedHours = _budgetHourDetails.RevisedHours;
            WorkedHours = _budgetHourDetails.ActualHours;
            RemainingHours = _budgetHourDetails.RemainingHours;
            Notes = _budgetHourDetails.Notes;

            await Task.CompletedTask;
        }
        catch (Exception ex)
        {
            ErrorHappened(ex);
        }
    }

    /// <summary>
    /// Attempts to update an estimated budget hour record
    /// </summary>
    private async Task UpdateBudgetHourAsync()
    {
        // A second tap while a save is running does nothing, so the service is called once; it
        // returns before the try, so its finally leaves the running save busy.
        if (IsBusy) return;

        try
        {
            // Left set unless the save succeeds, so after a failed save the next appearing load
            // skips copying values.
            BlockExecutingAppearingCommand = true;
            IsBusy = true;
            LoadCompleted = false;

            _budgetHourDetails.Notes = Notes;
            var result = await _budgetedHoursService.UpdateBudgetHourAsync(_budgetHourDetails, _currentProjectHelper.ProjectId);

            await ProcessUpdateBudgetHourResponseAsync(result);
        }
        catch (Exception ex)
        {
            // Failures from the service call or from handling its result become a title and
            // message for the user, and are then logged.
            var validationModel = _validationHelper.GetExceptionErrorMessage(ex);
            await DisplayMessage(validationModel.Title, validationModel.Content);
            LogException(ex);
        }
        finally
        {
            IsBusy = false;
            LoadCompleted = true;
        }
    }

    private async Task NavigateToBudgetEstimatedHoursPageAsync()
    {
        // Ignored while a save is running or before any hour has been transferred.
        if (IsBusy || _budgetHourDetails is null) return;
        
        // Keeps the shown values when this page reappears, unless a new BudgetHourDetails is
        // transferred first, which clears the flag.
        BlockExecutingAppearingCommand = true;
        await NavigationHelper.NavigateAsync<IBudgetEstimatedHoursPageViewModel>(Navigation, _budgetHourDetails);
    }

    private async Task DisplayGenericAlertMessageAsync()
    {
        var model = _validationHelper.GetDefaultErrorMessage();
        await DisplayMessage(model.Title, model.Content, GetTranslation("Ok"));
    }

    private async Task ProcessUpdateBudgetHourResponseAsync(OperationResult result)
    {
        // A null result gets the default error message; the page stays open and the block flag
        // stays set.
        if (result == null)
        {
            await DisplayGenericAlertMessageAsync();
            return;
        }

        if (!result.ValidationError)
        {
            LogEvent("BudgetedHourSaved");

            // On success the list page is told to reload, and then this page closes; it loads
            // the next hour it is opened with.
            BlockExecutingAppearingCommand = false;
            // Sending true makes the list page set its last refresh time to DateTime.MinValue
            // before its next load.
            NavigationHelper.SendDataToModel<IBudgetedHourDetailsPageViewModel, IBudgetedHoursPageViewModel>(true);
            await NavigationHelper.PopAsync(Navigation, false);
        }

        // Wrong schedule of value
        else if (result.ValidationErrorList.Any(i => i == -2001))
        {
            await DisplayGenericAlertMessageAsync();
        }

        // Trying to update a non-estimated budgeted hour (OWNR, etc.)
        else if (result.ValidationErrorList.Any(i => i == -3201))
        {
            var alertMessageTitle = GetTranslation("Oops_Error_Title");
            // The key is built from the code, giving ErrorCodeBH-3201.
            var alertMessageBody = GetTranslation($"ErrorCodeBH{-3201}");
            await DisplayMessage(alertMessageTitle, alertMessageBody, GetTranslation("Ok"));

            // Here the projects page is told to reload, and the stack pops back to it instead of
            // only this page closing.
            NavigationHelper.SendDataToModel<IBudgetedHourDetailsPageViewModel, IProjectsPageViewModel>(true);
            await NavigationHelper.PopToAsync<IProjectsPageViewModel>(Navigation, false);
        }
    }
}
