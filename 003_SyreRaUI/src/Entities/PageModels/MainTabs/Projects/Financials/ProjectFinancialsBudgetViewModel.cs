/*
 * Shows a project's budget as grouped rows: totals under an "Overview" group and accounting-code
 * lines under an "Accounting_Code" group, with banners and sign-coloured differences. It loads
 * nothing by itself. Refresh and retry send a LoadDataRequest to the financials landing page view
 * model through NavigationHelper.SendDataToModel. That view model answers through ReceiveData with
 * either a LoadDataResponse, which sets the busy state and clears the screen, or a
 * ProjectFinancialsDataTransfer, which fills it. The received summary is kept in
 * _financialsSummaryData so that a tapped row can be matched back to its full line item for the
 * details page.
 */
using System.Windows.Input;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Requests.Projects.Financials;
using SyreRa.Core.Entities.Responses.Projects.Financials;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.Financials;
using SyreRa.UI.Entities.DisplayModels.Projects.Financials;
using SyreRa.UI.Entities.Enums;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Financials;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Graphics;
using MvvmHelpers;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Financials;

public class ProjectFinancialsBudgetViewModel : NavigatingViewModel, IProjectFinancialsBudgetViewModel, INavigatingViewModel
{
    private readonly IFeatureHelper _featureHelper;
    private string _clientVisibilityBannerText;
    /// <summary>
    /// Set only by a successful ProcessReceivedDataAsync and set to null by ResetUIAsync; row
    /// navigation and building the UI read it.
    /// </summary>
    private ProjectFinancialsSummaryBudgetData _financialsSummaryData;
    private ICurrentProjectHelper _currentProjectHelper;
    private bool _isClientVisibilityBannerVisible;
    private bool _isTbdSelectionBannerVisible;
    private string _userCurrencySymbol;

    public ProjectFinancialsBudgetViewModel(IFeatureHelper featureHelper, ICurrentProjectHelper currentProject, IAnalyticsService analyticsService, IMessageDialogService dialogService, IUserDataHelper userDataHelper, INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _currentProjectHelper = currentProject;
        _featureHelper = featureHelper;

        // Created once and then changed in place with Clear and ReplaceRange, so bindings keep the
        // same collection instance.
        BudgetLineItemsList = new ObservableRangeCollection<Grouping<string, BudgetItemDisplayModel>>();
        Load = BaseCommand.FromTask(async () => await LoadTabDataAsync());
        NavigateToBudgetDetails = BaseCommand.FromTask<BudgetItemDisplayModel>(async c => await NavigateToBudgetDetailsAsync(c));
        Retry = BaseCommand.FromTask(async () => await RetryLoadingTabDataAsync());
        RefreshData = BaseCommand.FromTask(async () => await RefreshDataAsync());
    }

    public MvvmHelpers.ObservableRangeCollection<Grouping<string, BudgetItemDisplayModel>> BudgetLineItemsList { get; set; }
    public string ClientVisibilityBannerText { get => _clientVisibilityBannerText; set => SetProperty(ref _clientVisibilityBannerText, value); }

    /// <summary>
    /// Explicit interface member that forwards to the base IsBusy, so code using
    /// INavigatingViewModel drives the same busy flag.
    /// </summary>
    bool INavigatingViewModel.IsBusy { get => IsBusy; set => IsBusy = value; }

    public bool IsClientVisibilityBannerVisible { get => _isClientVisibilityBannerVisible; set => SetProperty(ref _isClientVisibilityBannerVisible, value); }

    public bool IsTbdSelectionBannerVisible { get => _isTbdSelectionBannerVisible; set => SetProperty(ref _isTbdSelectionBannerVisible, value); }

    public ICommand NavigateToBudgetDetails { get; }

    /// <summary>
    /// Values assigned here are discarded; this page gets its data through ReceiveData instead.
    /// </summary>
    public override object TransferredData { set { } }

    public ICommand RefreshData { get; }

    public string UserCurrencySymbol { get => _userCurrencySymbol; set => SetProperty(ref _userCurrencySymbol, value); }

    protected override async Task ClearModelData() => await ResetUIAsync();

    private async Task LoadTabDataAsync()
    {
        // The Load command finishes at once, because the data is pushed in by the landing page.
        await Task.CompletedTask;
    }

    private async Task NavigateToBudgetDetailsAsync(BudgetItemDisplayModel selectedModel)
    {
        // Overview rows are totals, not accounting codes, so they open no details page; the check
        // compares against the same translated key used when the groups are built.
        if (selectedModel.GroupKey == GetTranslation("Overview")) return;

        // Matches on AccountingCodeId, which GetDisplayItem copied into the row's Id.
        AccountingCodeBudgetLineItem? selectedBudget = _financialsSummaryData.AccountingCodeBudgetLineList.FirstOrDefault(i => i.AccountingCodeId == selectedModel.Id);

        if (selectedBudget is null) return;

        ProjectBudgetDetailsDataTransfer transfer = new() { SelectedBudget = selectedBudget, ContractorPerSquareUnitText = _financialsSummaryData.ContractorPerSquareUnitText };

        await NavigationHelper.NavigateAsync<IBudgetDetailsPageViewModel>(Navigation, transfer);
    }

    private async Task ProcessReceivedDataAsync(ProjectFinancialsDataTransfer dataReceived)
    {
        // The loading and refreshing flags are cleared before the result is checked, so both
        // failure and success end the spinner.
        LoadCompleted = true;
        IsBusy = IsRefreshing = false;

        // A Fail response or missing data shows the error state through ErrorHappened and leaves
        // the stored summary unchanged.
        if ((dataReceived.ResponseType is LoadDataResponse.Fail) || dataReceived.FinancialData is null)
        {
            ErrorHappened(dataReceived.Exception);
            return;
        }

        _financialsSummaryData = dataReceived.FinancialData;

        await SetUIElementPropertiesAsync();

        // The error screen is hidden only after the lists and banners have been filled.
        ShowErrorScreen = false;
    }

    public override void ReceiveData<T>(object dataToReceive)
    {
        // Only messages typed as coming from the landing page are handled; the task is not
        // awaited, so ReceiveData returns before the UI is populated.
        if (typeof(T) == typeof(IProjectFinancialsLandingPageViewModel) && dataToReceive is ProjectFinancialsDataTransfer data)
            ProcessReceivedDataAsync(data).ConfigureAwait(false);

        if (typeof(T) == typeof(IProjectFinancialsLandingPageViewModel) && dataToReceive is LoadDataResponse request)
        {
            // During a pull-to-refresh, only an IsBusy response clears the screen and other
            // responses are ignored; when no refresh is running, any LoadDataResponse sets busy
            // and clears.
            if (request is not LoadDataResponse.IsBusy && IsRefreshing) return;

            IsBusy = true;
            LoadCompleted = false;

            ResetUIAsync().ConfigureAwait(false);
        }
    }

    private async Task RefreshDataAsync()
    {
        IsRefreshing = true;

        // The reloaded data comes back later through ReceiveData, which also clears IsRefreshing.
        NavigationHelper.SendDataToModel<IProjectFinancialsBudgetViewModel, IProjectFinancialsLandingPageViewModel>(LoadDataRequest.RefreshData);

        await Task.CompletedTask;
    }

    private async Task ResetUIAsync()
    {
        _financialsSummaryData = null;

        BudgetLineItemsList.Clear();

        IsTbdSelectionBannerVisible = IsClientVisibilityBannerVisible = false;

        ClientVisibilityBannerText = UserCurrencySymbol = string.Empty;
        await Task.CompletedTask;
    }

    private async Task RetryLoadingTabDataAsync()
    {
        NavigationHelper.SendDataToModel<IProjectFinancialsBudgetViewModel, IProjectFinancialsLandingPageViewModel>(LoadDataRequest.RetryLoadData);

        await Task.CompletedTask;
    }

    private void SetClientBannerVisibilityText(string resourceName)
    {
        ClientVisibilityBannerText = GetTranslation(resourceName);
    }

    private async Task SetUIElementPropertiesAsync()
    {
        // The banner resource key is built as structure prefix plus visibility suffix, e.g.
        // FixedPrice with a client-visible budget gives
        // "FixedPriceProject_ClientSideBudget_Visible"; every other structure uses
        // "OpenBookProject_".
        string resourceName = (_financialsSummaryData.FinancialStructure is ProjectFinancialStructure.FixedPrice) ? "FixedPriceProject_" : "OpenBookProject_";

        List<BudgetItemDisplayModel> finalList = new();

        // Totals keep their source order and accounting codes are sorted by DisplayName; because
        // GroupBy yields groups in order of first appearance, the Overview group comes first
        // whenever there are totals.
        finalList.AddRange(_financialsSummaryData.TotalsLineList.Select(i => GetDisplayItem(i, GetTranslation("Overview"))));

        finalList.AddRange(_financialsSummaryData.AccountingCodeBudgetLineList.OrderBy(item => item.DisplayName).Select(i => GetDisplayItem(i, GetTranslation("Accounting_Code"))));

        if (_financialsSummaryData.IsBudgetVisibleToClients) resourceName += "ClientSideBudget_Visible";
        else resourceName += "ClientSideBudget_InVisible";

        SetClientBannerVisibilityText(resourceName);

        IEnumerable<Grouping<string, BudgetItemDisplayModel>> groupedList = finalList.GroupBy(i => i.GroupKey).Select(i => new Grouping<string, BudgetItemDisplayModel>(i.Key, i));

        BudgetLineItemsList.ReplaceRange(groupedList);

        // The client-visibility banner needs both an Owner user type and the client login feature
        // enabled for this contractor.
        bool hasClientLoginAccessEnabled = await _featureHelper.IsFeatureEnabled(FeatureType.EnableClientLoginAccess, UserData.ContractorId);

        IsClientVisibilityBannerVisible = (UserInfo.BelroVikUserType is UserType.Owner) && hasClientLoginAccessEnabled;

        IsTbdSelectionBannerVisible = _financialsSummaryData.IsBudgetIncludesTBDSelection;

        // The currency symbol comes from the current project helper, not from the received
        // financial data.
        UserCurrencySymbol = _currentProjectHelper.ProjectCurrencySymbol;
        await Task.CompletedTask;
    }

    private BudgetItemDisplayModel GetDisplayItem(AccountingCodeBudgetLineItem lineItem, string key)
    {
        // A null line item maps to a null row.
        if (lineItem == null) return null;

        // Second column shows revised budget over original budget, third shows projected total
        // over its difference from the revised budget, and only that difference is coloured.
        return new BudgetItemDisplayModel
        {
            GroupKey = key,

            Id = lineItem.AccountingCodeId,

            FirstColumnText = lineItem.DisplayName,

            SecondColumnPrimaryValue = lineItem.RevisedBudgetAmount,

            SecondColumnSecondaryValue = lineItem.BudgetAmount,

            ThirdColumnPrimaryValue = lineItem.ProjectedTotalAmount,

            ThirdColumnSecondaryValue = lineItem.DifferenceFromRevisedBudgetTotalAmount,

            ThirdColumnSecondaryColor = (lineItem.DisplayName == GetTranslation("Profit")) ? SetColorCodingForProfit(lineItem.DifferenceFromRevisedBudgetTotalAmount) : SetColorCoding(lineItem.DifferenceFromRevisedBudgetTotalAmount)
        };
    }

    /// <summary>
    /// For the Profit row a gain is good, e.g. a difference of 500 is Green700, -500 is Red700 and
    /// 0 is DarkTextGrayColor; colours are looked up by key in the application resources.
    /// </summary>
    private Color SetColorCodingForProfit(decimal inputDecimal) => inputDecimal switch
    {
        < 0 => (Color)Application.Current.Resources["Red700"],

        > 0 => (Color)Application.Current.Resources["Green700"],

        _ => (Color)Application.Current.Resources["DarkTextGrayColor"],
    };

    /// <summary>
    /// Every other row uses the opposite signs: a positive difference from the revised budget is
    /// Red700 and a negative one is Green700, with zero in gray.
    /// </summary>
    private Color SetColorCoding(decimal inputDecimal) => inputDecimal switch
    {
        < 0 => (Color)Application.Current.Resources["Green700"],

        > 0 => (Color)Application.Current.Resources["Red700"],

        _ => (Color)Application.Current.Resources["DarkTextGrayColor"],
    };
}
