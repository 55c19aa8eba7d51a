/*
 * Loads the current project's budgeted hours against actuals, shows the remaining total and one
 * row per budgeted hour, and opens the details page for a tapped row. Load, Retry and
 * pull-to-refresh all go through LoadDataInternalAsync, which fetches only when the list is empty,
 * the data is older than the given window, or the project has changed. The fetched response is
 * cached and later searched for the tapped item. After a successful save on the details page,
 * ReceiveData sets LastRefreshTime to DateTime.MinValue ahead of the next load's age check.
 */
using System.Globalization;
using System.Windows.Input;
using MvvmHelpers;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Projects.Hours;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DisplayModels.Projects.Hours;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Hours;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Hours;

public class BudgetedHoursPageViewModel : NavigatingViewModel, IBudgetedHoursPageViewModel
{
    private readonly IBudgetedHoursService _budgetedHoursService;
    private readonly ICurrentProjectHelper _currentProjectHelper;

    public BudgetedHoursPageViewModel(
        IBudgetedHoursService budgetedHoursService,
        ICurrentProjectHelper currentProjectHelper,
        IAnalyticsService analyticsService,
        IMessageDialogService dialogService,
        IUserDataHelper userDataHelper,
        INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _budgetedHoursService = budgetedHoursService;
        _currentProjectHelper = currentProjectHelper;
        BudgetedHoursDisplayList = [];

        // Appearing uses the configured refresh window; Retry and pull-to-refresh pass a 1-second
        // window in its place.
        Load = BaseCommand.FromTask(() => LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds));
        Retry = BaseCommand.FromTask(() => LoadDataAsync(1));
        RefreshBudgetHoursList = new Command(async () => await RefreshBudgetHoursListAsync());
        // The command parameter must be a boxed int cost code id; the cast throws for null or any
        // other type.
        NavigateToBudgetedHourDetailsPage = BaseCommand.FromTask((object costCodeId) => NavigateToBudgetedHourDetailsPageAsync((int)costCodeId));
    }

    /// <summary>
    /// Project whose data was last fetched successfully; a mismatch with the current project forces
    /// a fetch.
    /// </summary>
    private int _projectId;
    private string _totalHoursDisplayText;
    private bool _isBudgetHoursListEmpty;
	/// <summary>
	/// Last fetched response, searched when a row is tapped.
	/// </summary>
	private BudgetHoursToActualsResponse _budgetHoursToActualsResponse;
	private string _pageSubTitle;

    public ObservableRangeCollection<BudgetHourListItemDisplayModel> BudgetedHoursDisplayList { get; set; }

    public string TotalHoursDisplayText
    {
        get => _totalHoursDisplayText;
        set => this.SetProperty(ref _totalHoursDisplayText, value);
    }

    public ICommand RefreshBudgetHoursList { get; }

    public bool IsBudgetHoursListEmpty
    {
        get => _isBudgetHoursListEmpty;
        set => this.SetProperty(ref _isBudgetHoursListEmpty, value);
    }

    public string PageSubTitle
    {
        get => _pageSubTitle;
        set => this.SetProperty(ref _pageSubTitle, value);
    }

    public ICommand NavigateToBudgetedHourDetailsPage { get; }

    protected override Task ClearModelData()
    {
        TotalHoursDisplayText = string.Empty;
        // Marking the list empty makes the next load fetch whatever the data's age or project.
        IsBudgetHoursListEmpty = true;
        BudgetedHoursDisplayList.Clear();
        return Task.CompletedTask;
    }

    private async Task LoadDataAsync(int secondsToRefresh)
    {
        IsBusy = true;
        LoadCompleted = false;
        await LoadDataInternalAsync(secondsToRefresh);
        LoadCompleted = true;
        IsBusy = false;
    }

	private async Task RefreshBudgetHoursListAsync()
	{
		// Guarded by IsRefreshing rather than IsBusy, so a second pull while one runs is ignored.
		if (IsRefreshing) return;

		IsRefreshing = true;
		await LoadDataInternalAsync(1);
		IsRefreshing = false;
	}

	private async Task LoadDataInternalAsync(int secondsToRefresh)
    {
        try
        {
			var isProjectIdInMemory = _projectId == _currentProjectHelper.ProjectId;
			PageSubTitle = _currentProjectHelper.ProjectName;

			// The fetch is skipped only when all three hold. Example: data for project 7 fetched
			// within the window stays on reappearing, but switching to project 8 fetches.
			if ((!IsBudgetHoursListEmpty && !NeedsToRefresh(TimeSpan.FromSeconds(secondsToRefresh))) && isProjectIdInMemory) return;
			
			_budgetHoursToActualsResponse = await _budgetedHoursService.GetBudgetHoursToActualsAsync(_currentProjectHelper.ProjectId);

			await SetUIElementsAsync();
			// Stored only after the UI is updated, so a failed fetch for a new project leaves the
			// old id and the next load still sees a change.
			_projectId = _currentProjectHelper.ProjectId;
			ShowErrorScreen = false;
			LastRefreshTime = DateTime.UtcNow;
		}
        catch (Exception ex)
        {
            ErrorHappened(ex);
        }
    }

    private async Task SetUIElementsAsync()
    {
        // Two decimals in invariant culture: 1234.5 becomes 1,234.50 whatever the device locale.
        TotalHoursDisplayText = _budgetHoursToActualsResponse.BudgetHoursToActuals.RemainingHoursTotal.ToString("N2", CultureInfo.InvariantCulture);
        
        var displayList = _budgetHoursToActualsResponse.BudgetHoursToActuals.BudgetHourList
            .Select(i => i.GetBudgetHourListItemDisplayModel()).ToList();

        IsBudgetHoursListEmpty = !displayList.Any();
        BudgetedHoursDisplayList.ReplaceRange(displayList);

        await Task.CompletedTask;
    }

     private async Task NavigateToBudgetedHourDetailsPageAsync(int costCodeId)
     {
         // Taps are ignored while a load or refresh runs.
         if (IsRefreshing || IsBusy) return;

         // An id missing from the cached response opens nothing.
         var budgetHour = _budgetHoursToActualsResponse.BudgetHoursToActuals.BudgetHourList.FirstOrDefault(i => i.CostCodeId == costCodeId);
         if (budgetHour == null) return;
        
         // The details page keeps the passed item only if it is a BudgetHourDetails.
         await NavigationHelper.NavigateAsync<IBudgetedHourDetailsPageViewModel>(Navigation, budgetHour);
     }

    public override void ReceiveData<T>(object dataToReceive)
    {
        // Only a true from the details page counts; other senders and values are ignored.
        if (typeof(T) == typeof(IBudgetedHourDetailsPageViewModel)
            && (dataToReceive is bool and true))
        {
            LastRefreshTime = DateTime.MinValue;
        }
    }
    
    public void SetLastRefreshTime(DateTime dateTime)
    {
        LastRefreshTime = dateTime;
    }
}
