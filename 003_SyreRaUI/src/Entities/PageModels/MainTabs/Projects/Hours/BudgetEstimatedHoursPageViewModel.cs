/*
 * Shows estimated budget hours for one accounting code, taken from a BudgetHourDetails object
 * handed in through TransferredData, with no service call. Load and Retry both run LoadDataAsync,
 * which sets the busy flags around LoadDataInternalAsync. LoadDataInternalAsync formats the
 * original and revised totals, sets the title and subtitle, and maps each selection into
 * EstimatedHoursDisplayList. Choosing a row opens the selection list page for that selection,
 * using the project id from the current project helper.
 */
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses.Projects.Hours;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.SpecsAndSelections;
using SyreRa.UI.Entities.DisplayModels.Projects.Hours;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Hours;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using MvvmHelpers;
using System.Globalization;
using System.Windows.Input;
namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Hours;

public class BudgetEstimatedHoursPageViewModel : NavigatingViewModel, IBudgetEstimatedHoursPageViewModel
{
    #region Fields;

    private string _pageTitle;

    private string _pageSubTitle;

    private string _totalOriginalHours;

    private string _totalRevisedHours;

    private readonly ICurrentProjectHelper _currentProjectHelper;

    private BudgetHourDetails _budgetHourDetails;

    private ObservableRangeCollection<BudgetEstimatedHourDisplayModel> _estimateHoursDisplayList;

    #endregion;

    #region Constructors;

    public BudgetEstimatedHoursPageViewModel(ICurrentProjectHelper currentProjectHelper,
                                             IAnalyticsService analyticsService,
                                             IMessageDialogService dialogService,
                                             IUserDataHelper userDataHelper,
                                             INavigationHelper navigationHelper) : base(analyticsService,
                                                                                        dialogService,
                                                                                        userDataHelper,
                                                                                        navigationHelper)
    {
        _currentProjectHelper = currentProjectHelper;

        // The list is created once here and afterwards only refilled through ReplaceRange.
        EstimatedHoursDisplayList = new ObservableRangeCollection<BudgetEstimatedHourDisplayModel>();

        Load = BaseCommand.FromTask(async () => await LoadDataAsync());

        Retry = BaseCommand.FromTask(async () => await LoadDataAsync());

        NavigateToSpecSelectionDetailWebViewPage = BaseCommand.FromTask<BudgetEstimatedHourDisplayModel>(async (s) => await NavigateToSpecSelectionDetailWebViewPageAsync(s));
    }

    #endregion;

    #region Methods;

    protected override Task ClearModelData()
    {
        // Nothing is reset here, so _budgetHourDetails and the list survive. A later load
        // redisplays the same details unless a new object is transferred.
        return Task.CompletedTask;
    }

    private async Task LoadDataAsync()
    {
        // The flags are reset after the call without a finally block. They still clear on failure
        // because LoadDataInternalAsync catches its own exceptions.
        IsBusy = true;

        LoadCompleted = false;

        await LoadDataInternalAsync();

        LoadCompleted = true;

        IsBusy = false;

        await Task.CompletedTask;
    }

    private async Task LoadDataInternalAsync()
    {
        try
        {
            // N2 with the invariant culture always gives comma grouping and two decimals, so
            // 1234.5 becomes "1,234.50" whatever the device culture. If no details were
            // transferred, this dereference throws and the catch below handles it.
            TotalOriginalHours = _budgetHourDetails.OriginalHours.ToString("N2", CultureInfo.InvariantCulture);

            TotalRevisedHours = _budgetHourDetails.RevisedHours.ToString("N2", CultureInfo.InvariantCulture);

            PageTitle = NavigatingViewModel.GetTranslation("EstimatedHours");

            PageSubTitle = _budgetHourDetails.AccountingCodeDisplayName;

            // Each selection maps to one display row, in source order.
            List<BudgetEstimatedHourDisplayModel> displayList = _budgetHourDetails.BudgetHourSelectionList.Select(i => i.GetBudgetEstimatedHourDisplayModel()).ToList();

            EstimatedHoursDisplayList.ReplaceRange(displayList);

            // ShowErrorScreen is cleared only on success; the catch reports the error but does not
            // set it to true.
            ShowErrorScreen = false;

            await Task.CompletedTask;
        }
        catch (Exception ex)
        {
            ErrorHappened(ex);
        }
    }

    /// <summary>
    /// Navigates to specSelection Detail WebView Page.
    /// </summary>
    /// <param name="selectedItem">The Selected Item.</param>
    /// <returns>The Task. </returns>
    private async Task NavigateToSpecSelectionDetailWebViewPageAsync(BudgetEstimatedHourDisplayModel selectedItem)
    {
        // Taps are ignored while a load is running or when no item is bound.
        if (selectedItem is null || IsBusy)
        {
            return;
        }

        // The transfer carries the tapped item's id as SelectionId, with the detail flag set, and
        // is sent to the selection list page model.
        SelectionsWebViewPageDataTransfer dataTransfer = new()
        {
            ProjectId = _currentProjectHelper.ProjectId, // This is a workaround because for some callers, TransferredData does not contain ProjectId

            IsLoadingForSelectionDetail = true,

            SelectionId = selectedItem.ItemId,
        };

        await NavigationHelper.NavigateAsync<ISelectionListPageViewModel>(Navigation, dataTransfer);
    }

    #endregion;

    #region Properties;

    public string PageSubTitle
    {
        get => _pageSubTitle;
        set => this.SetProperty(ref _pageSubTitle, value);
    }

    public string PageTitle
    {
        get => _pageTitle;
        set => this.SetProperty(ref _pageTitle, value);
    }

    public string TotalRevisedHours
    {
        get => _totalRevisedHours;
        set => this.SetProperty(ref _totalRevisedHours, value);
    }

    public string TotalOriginalHours
    {
        get => _totalOriginalHours;
        set => this.SetProperty(ref _totalOriginalHours, value);
    }

    public ObservableRangeCollection<BudgetEstimatedHourDisplayModel> EstimatedHoursDisplayList
    {
        get => _estimateHoursDisplayList;
        set => this.SetProperty(ref _estimateHoursDisplayList, value);
    }

    public override object TransferredData
    {
        set
        {
            // Any other type is ignored, and the previously transferred details are kept.
            if (value is not BudgetHourDetails data)
            {
                return;
            }

            _budgetHourDetails = data;
        }
    }

    public ICommand NavigateToSpecSelectionDetailWebViewPage { get; }

    #endregion;
}
