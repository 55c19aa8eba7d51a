/*
 * Shows the budget actual transactions for one accounting code of a project, along with their
 * total. A caller hands over the project and accounting code through TransferredData. The Load
 * command (300-second window) and the Retry command (1-second window) both run
 * LoadDataInternalAsync. That method asks IsRefreshRequired whether to refetch from the financials
 * service, then sums, sorts and maps the rows into Actuals. Selecting a row opens it read-only,
 * and a permission failure pops back to the project overview with a flag.
 */
using AutoMapper;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Projects.Financials;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.Financials;
using SyreRa.UI.Entities.DisplayModels.Projects.Financials;
using SyreRa.UI.Entities.Extensions;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Financials;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using MvvmHelpers;
using System.Windows.Input;
using SyreRa.Core.Entities.Extensions;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Financials;

public class BudgetActualsPageViewModel : NavigatingViewModel, IBudgetActualsPageViewModel
{
    #region Fields;

    /// <summary>
    /// Accounting code of the rows now held in Actuals. It is compared with the transferred code to
    /// decide whether a reload is needed, and set to -1 when the model is cleared.
    /// </summary>
    private int _accountingCodeId;

    private string _pageTitle;

    private readonly IProjectFinancialsHelper _projectFinancialsHelper;

    private readonly IProjectFinancialsService _projectFinancialsService;

    private readonly IMapper _mapper;

    private decimal _totalAmount;

    private BudgetActualsDataTransfer _transferredData;

    private string _userCurrencySymbol;

    #endregion;

    #region Constructors;

    public BudgetActualsPageViewModel(IProjectFinancialsService projectFinancialsService,
                                      IProjectFinancialsHelper projectFinancialsHelper,
                                      IAnalyticsService analyticsService,
                                      IMessageDialogService dialogService,
                                      IUserDataHelper userDataHelper,
                                      INavigationHelper navigationHelper,
                                      IMapper mapper) : base(analyticsService,
                                                            dialogService,
                                                            userDataHelper,
                                                            navigationHelper)
    {
        _projectFinancialsService = projectFinancialsService;

        _projectFinancialsHelper = projectFinancialsHelper;

        _mapper = mapper;

        // Load accepts rows judged fresh within 300 seconds, while Retry passes a 1-second window,
        // so it almost always refetches.
        Load = BaseCommand.FromTask(async () => await LoadDataInternalAsync(300));

        Retry = BaseCommand.FromTask(async () => await LoadDataInternalAsync(1));

        PopOutWhenViewFinancialsPermissionDenied = BaseCommand.FromTask(async () => await PopOutWhenViewFinancialsPermissionDeniedAsync());

        NavigateToBudgetActualDetails = BaseCommand.FromTask<BudgetActualDisplayModel>(async (e) => await NavigateToBudgetActualDetailsAsync(e));

        Actuals = [];
    }

    #endregion;

    #region Methods;

    protected override Task ClearModelData()
    {
        _transferredData = null;

        _accountingCodeId = -1;

        // Emptying Actuals here makes IsRefreshRequired return true on the next load, because
        // Actuals.Any() is then false.
        Actuals.Clear();

        return ResetUIAsync();
    }

    private bool IsRefreshRequired(int secondsToRefresh)
    {
        // A refetch is skipped only when rows are present, NeedsToRefresh reports them fresh for
        // the window, and they belong to the transferred code. For example, switching from code 12
        // to code 15 with fresh rows still returns true because 12 != 15.
        return !(Actuals.Any() is true && NeedsToRefresh(TimeSpan.FromSeconds(secondsToRefresh)) is false && _accountingCodeId == _transferredData?.AccountingCodeId);
    }

    private async Task LoadDataInternalAsync(int secondsToRefresh)
    {
        try
        {
            string translatedText = GetTranslation("ActualAmount");

            // The title is set before the refresh check, so it updates even when cached rows are
            // reused. With no transferred data it ends in a bare dash.
            PageTitle = $"{translatedText} - {_transferredData?.AccountingCodeDisplayName}";

            // Without transferred data nothing is fetched, but the finally block still clears
            // IsBusy and sets LoadCompleted.
            if (IsRefreshRequired(secondsToRefresh) is true && _transferredData is not null)
            {
                IsBusy = true;

                LoadCompleted = false;

                Actuals.Clear();

                BudgetActualsResponseData data = await _projectFinancialsService.GetBudgetActuals(_transferredData.ProjectId, _transferredData.AccountingCodeId);

                // On a null response the early return leaves Actuals empty and _accountingCodeId
                // unchanged, so the next load fetches again. The finally block still runs.
                if (data?.BudgetActuals is null)
                {
                    ShowErrorMessage();

                    return;
                }

                // Plain sum of the amounts: 100.50 and 49.50 give 150.00, and an empty list gives
                // zero.
                TotalAmount = data.BudgetActuals.Sum(i => i.Amount);

                // The fixed pattern is used when ContractorUserInfo is null or the description
                // lookup yields null.
                string dateFormat = ContractorUserInfo?.DateFormat.GetEnumDescription() ?? "ddd, MMM dd, yyyy";

                // Rows are shown newest transaction first and swapped in with one range
                // replacement.
                Actuals.ReplaceRange(data.BudgetActuals.OrderByDescending(i => i.TransactionDate).Select(i => i.ConvertToDisplayModel(_mapper, dateFormat)).ToList());

                UserCurrencySymbol = _projectFinancialsHelper.UserCurrencySymbol;

                LastRefreshTime = DateTime.UtcNow;

                ShowErrorScreen = false;

                // Recorded last, after every other step has succeeded, so a fetch that throws or
                // returns null leaves the previous code in place.
                _accountingCodeId = _transferredData.AccountingCodeId;
            }
        }
        catch (Exception ex)
        {
            ErrorHappened(ex);

            // Only exceptions turn on the error screen; a null response shows a message instead.
            ShowErrorScreen = true;
        }
        finally
        {
            IsBusy = false;

            LoadCompleted = true;
        }
    }

    private async Task NavigateToBudgetActualDetailsAsync(BudgetActualDisplayModel selectedDisplayModel)
    {
        if (IsBusy || selectedDisplayModel is null)
        {
            return;
        }

        // The symbol comes from UserInfo, with an empty fallback, and is written onto the selected
        // model itself before it is passed to the read-only page.
        selectedDisplayModel.CurrencySymbol = UserInfo?.ContractorUserCurrencySymbol ?? string.Empty;

        await NavigationHelper.NavigateToReadOnlyPageAsync(Navigation, selectedDisplayModel);
        
        await Task.CompletedTask;
    }

    private async Task PopOutWhenViewFinancialsPermissionDeniedAsync()
    {
        // The true flag is sent to the project overview model before popping back to it.
        NavigationHelper.SendDataToModel<IBudgetActualsPageViewModel, IProjectOverviewPageViewModel>(true);

        await NavigationHelper.PopToAsync<IProjectOverviewPageViewModel>(Navigation, true);
    }

    private async Task ResetUIAsync()
    {
        TotalAmount = decimal.Zero;

        // Clears both the title and the currency symbol in one chained assignment.
        PageTitle = UserCurrencySymbol = string.Empty;

        await Task.CompletedTask;
    }

    #endregion;

    #region Properties;

    public ObservableRangeCollection<BudgetActualDisplayModel> Actuals { get; set; }

    public ICommand NavigateToBudgetActualDetails { get; }

    public string PageTitle
    {
        get => _pageTitle;
        set => this.SetProperty(ref _pageTitle, value);
    }

    public ICommand PopOutWhenViewFinancialsPermissionDenied { get; }

    public decimal TotalAmount
    {
        get => _totalAmount;
        set => this.SetProperty(ref _totalAmount, value);
    }

    public override object TransferredData
    {
        set
        {
            // Values of any other type are ignored, and the previous transfer is kept.
            if (value is not BudgetActualsDataTransfer data)
            {
                return;
            }

            _transferredData = data;
        }
    }

    public string UserCurrencySymbol
    {
        get => _userCurrencySymbol;
        set => this.SetProperty(ref _userCurrencySymbol, value);
    }

    #endregion;
}
