/*
 * Shows a project's financial summary from figures that the financials landing page pushes in
 * through ReceiveData; Load itself completes without fetching anything. A LoadDataResponse other
 * than Success or Fail marks a load as running and blanks the figures. A
 * ProjectFinancialsDataTransfer then ends the busy state and either shows an error or copies the
 * budget data into bindable properties. Retry sends a reload request back to the landing page,
 * whose answer returns through ReceiveData. The last good budget data is cached, so a null
 * transfer can redisplay it.
 */
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses.Projects.Financials;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.Financials;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.SpecsAndSelections;
using SyreRa.UI.Entities.Enums;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Financials;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;

using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Financials;

public class ProjectFinancialsSummaryViewModel : NavigatingViewModel, IProjectFinancialsSummaryViewModel
{

  #region private Members
  private string _amountDueLabelText;
  private decimal _amountDue;
  private decimal _basePrice;
  private string _basePriceLabelText;
  private decimal _budgetAdjustmentsTotal;
  private string _changeOrderLabelText;
  private decimal _changeOrdersTotal;
  /// <summary>
  /// This field caches the last budget data accepted. ResetUIAsync sets it to null, and while it is
  /// null a null transfer produces the connection message.
  /// </summary>
  private ProjectFinancialsSummaryBudgetData _financialsSummaryData;
  private bool _isBudgetAdjustmentsLabelVisible;
  private bool _isInvoiceDataVisible;
  private bool _isCostToCompleteFeatureEnabled;
  private bool _showCostToComplete;
  private bool _isChangeOrdersLabelVisible;
  private bool _isSelectionsLabelVisible;
  private string _invoicedAmountLabelText;
  private decimal _invoicedAmount;
  private decimal _selectionsTotal;
  private decimal _totalPayments;
  private decimal _totalPrice;
  private string _totalPriceLabelText;
  private string _userCurrencySymbol;
  private string _costToCompleteLabel;
  private decimal _costToComplete;
  private decimal _remainingBalance;
  private readonly ICurrentProjectHelper _currentProjectHelper;
  private readonly IPersistedDataWrapper _persistedDataWrapper;
  /// <summary>
  /// This flag is computed in ProcessReceivedDataAsync before SetUIElementPropertiesAsync runs, and
  /// it gates ShowCostToComplete.
  /// </summary>
  private bool _isCurrentUserCanViewBudgetTab;
  #endregion


  #region Public Properties
  public string AmountDueLabelText
  {
    get => _amountDueLabelText;
    set => SetProperty(ref _amountDueLabelText, value);
  }

  public decimal AmountDue
  {
    get => _amountDue;
    set => SetProperty(ref _amountDue, value);
  }

  public decimal BasePrice
  {
    get => _basePrice;
    set => SetProperty(ref _basePrice, value);
  }

  public string BasePriceLabelText
  {
    get => _basePriceLabelText;
    set => SetProperty(ref _basePriceLabelText, value);
  }

  public decimal BudgetAdjustmentsTotal
  {
    get => _budgetAdjustmentsTotal;
    set => SetProperty(ref _budgetAdjustmentsTotal, value);
  }

  public string ChangeOrderLabelText
  {
    get => _changeOrderLabelText;
    set => SetProperty(ref _changeOrderLabelText, value);
  }

  public decimal ChangeOrdersTotal
  {
    get => _changeOrdersTotal;
    set => SetProperty(ref _changeOrdersTotal, value);
  }

  public bool IsBudgetAdjustmentsLabelVisible
  {
    get => _isBudgetAdjustmentsLabelVisible;
    set => SetProperty(ref _isBudgetAdjustmentsLabelVisible, value);
  }

  public bool IsInvoiceDataVisible
  {
    get => _isInvoiceDataVisible;
    set => SetProperty(ref _isInvoiceDataVisible, value);
  }

  public bool IsCostToCompleteFeatureEnabled
  {
    get => _isCostToCompleteFeatureEnabled;
    set => SetProperty(ref _isCostToCompleteFeatureEnabled, value);
  }

  public bool ShowCostToComplete
  {
    get => _showCostToComplete;
    set => SetProperty(ref _showCostToComplete, value);
  }

  public decimal InvoicedAmount
  {
    get => _invoicedAmount;
    set => SetProperty(ref _invoicedAmount, value);
  }

  public string InvoicedAmountLabelText
  {
    get => _invoicedAmountLabelText;
    set => SetProperty(ref _invoicedAmountLabelText, value);
  }

  public bool IsChangeOrdersLabelVisible
  {
    get => _isChangeOrdersLabelVisible;
    set => SetProperty(ref _isChangeOrdersLabelVisible, value);
  }

  public bool IsSelectionsLabelVisible
  {
    get => _isSelectionsLabelVisible;
    set => SetProperty(ref _isSelectionsLabelVisible, value);
  }

  public ICommand NavigateToChangeOrders { get; }

  public ICommand NavigateToSelections { get; }

  public decimal SelectionsTotal
  {
    get => _selectionsTotal;
    set => SetProperty(ref _selectionsTotal, value);
  }

  public decimal TotalPayments
  {
    get => _totalPayments;
    set => SetProperty(ref _totalPayments, value);
  }

  public decimal TotalPrice
  {
    get => _totalPrice;
    set => SetProperty(ref _totalPrice, value);
  }

  public string TotalPriceLabelText
  {
    get => _totalPriceLabelText;
    set => SetProperty(ref _totalPriceLabelText, value);
  }

  public string UserCurrencySymbol
  {
    get => _userCurrencySymbol;
    set => SetProperty(ref _userCurrencySymbol, value);
  }

  public string CostToCompleteLabel
  {
    get => _costToCompleteLabel;
    set => SetProperty(ref _costToCompleteLabel, value);
  }

  public decimal CostToComplete
  {
    get => _costToComplete;
    set => SetProperty(ref _costToComplete, value);
  }

  public decimal RemainingBalance
  {
    get => _remainingBalance;
    set => SetProperty(ref _remainingBalance, value);
  }
  #endregion

  /// <summary>
  ///   Initializes a new instance of the <see cref="ProjectFinancialsSummaryViewModel" /> class.
  /// </summary>
  public ProjectFinancialsSummaryViewModel(IPersistedDataWrapper persistedDataWrapper,
    ICurrentProjectHelper currentProjectHelper,
    IAnalyticsService analyticsService,
    IMessageDialogService dialogService,
    IUserDataHelper userDataHelper,
    INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
  {
    _currentProjectHelper = currentProjectHelper;
    _persistedDataWrapper = persistedDataWrapper;
    // Load finishes immediately; the data arrives later through ReceiveData.
    Load = BaseCommand.FromTask(LoadTabDataAsync);
    Retry = BaseCommand.FromTask(RetryLoadingTabDataAsync);
    NavigateToSelections = BaseCommand.FromTask(NavigateToSelectionsAsync);
    NavigateToChangeOrders = BaseCommand.FromTask(NavigateToChangeOrdersAsync);
  }


  #region Protected Members

  protected override async Task ClearModelData()
  {
    await ResetUIAsync();
  }
  #endregion


  #region Private Methods
  private async Task NavigateToChangeOrdersAsync()
  {
    // Taps are ignored while the landing page reports a load in progress.
    if (IsBusy)
    {
      return;
    }

    // LastRefreshTime is reset to its minimum only on this path; the selections path leaves it
    // unchanged.
    LastRefreshTime = DateTime.MinValue;

    await NavigationHelper.NavigateAsync<IChangeOrderListPageViewModel>(
      Navigation,
      _currentProjectHelper.ProjectId);
  }

  private async Task NavigateToSelectionsAsync()
  {
    if (IsBusy)
    {
      return;
    }

    // The selections page receives a transfer object with the project id and list mode
    // (IsLoadingForSelectionDetail false), while the change orders page receives the bare project
    // id.
    SelectionsWebViewPageDataTransfer dataTransfer = new()
    {
      ProjectId = _currentProjectHelper.ProjectId,
      IsLoadingForSelectionDetail = false
    };
    await NavigationHelper.NavigateAsync<ISelectionListPageViewModel>(Navigation, dataTransfer);
  }

  private async Task LoadTabDataAsync() => await Task.CompletedTask;

  private async Task ProcessReceivedDataAsync(ProjectFinancialsDataTransfer dataReceived)
  {
    // Every received transfer ends the loading state, whichever branch follows.
    LoadCompleted = true;
    IsBusy = false;

    // There are three outcomes. With no new data and nothing cached, the connection message is
    // shown. New data that failed or has no FinancialData goes to ErrorHappened with its
    // exception. Otherwise, either new data or a null transfer with a cache present, the figures
    // are displayed.
    if (dataReceived.IsNull() && _financialsSummaryData.IsNull())
    {
      ShowErrorMessage("Please check your connection or try again later.");
    }
    else if (dataReceived.IsAssigned() &&
             (dataReceived.ResponseType == LoadDataResponse.Fail || dataReceived.FinancialData.IsNull()))
    {
      ErrorHappened(dataReceived.Exception);
    }
    else
    {
      // A null transfer falls back to the cached data, which the first branch guarantees is
      // present here.
      _financialsSummaryData = dataReceived?.FinancialData ?? _financialsSummaryData;

      // The result is false only for a Client user whose budget is hidden from clients. For
      // example, Client with IsBudgetVisibleToClients false gives !(true && true) = false, and the
      // Physical test is also false. Any user type other than Client gives true.
      _isCurrentUserCanViewBudgetTab =
        !(UserData.CurrentUserType == UserType.Client && !_financialsSummaryData.IsBudgetVisibleToClients) ||
        UserData.CurrentUserType == UserType.Physical;

      await SetUIElementPropertiesAsync();

      // The refresh time and the cleared error screen are set only when figures were actually
      // displayed.
      LastRefreshTime = DateTime.UtcNow;
      ShowErrorScreen = false;
    }
  }

  public override void ReceiveData<T>(object dataToReceive)
  {
    // Only messages addressed from the landing page type are handled, and the two payload types
    // are checked independently.
    if (typeof(T) == typeof(IProjectFinancialsLandingPageViewModel) &&
        dataToReceive is ProjectFinancialsDataTransfer data)
    {
      // The task is not awaited, so ReceiveData can return before the figures are set.
      ProcessReceivedDataAsync(data).ConfigureAwait(false);
    }

    if (typeof(T) == typeof(IProjectFinancialsLandingPageViewModel) &&
        dataToReceive is LoadDataResponse response)
    {
      // Success or Fail here means a load has finished on the landing page, which clears IsBusy and
      // leaves the current figures in place; any other response means a load has started.
      IsBusy = response is not (LoadDataResponse.Success or LoadDataResponse.Fail);

      if (!IsBusy)
      {
        return;
      }

      // A newly started load marks the data incomplete and blanks the figures, so the previous
      // numbers are not shown while it runs. Like processing, the reset is not awaited.
      LoadCompleted = false;

      ResetUIAsync().ConfigureAwait(false);
    }
  }

  /// <summary>
  ///   Resets the user interface.
  /// </summary>
  private async Task ResetUIAsync()
  {
    // The chained assignment sets all six totals to zero, starting from the innermost assignment.
    ChangeOrdersTotal =
      SelectionsTotal =
        BasePrice =
          TotalPrice =
            TotalPayments =
              BudgetAdjustmentsTotal = 0;

    TotalPriceLabelText = ChangeOrderLabelText = BasePriceLabelText = UserCurrencySymbol = string.Empty;

    IsChangeOrdersLabelVisible = IsSelectionsLabelVisible = IsBudgetAdjustmentsLabelVisible = false;

    // Dropping the cache means that a following null transfer shows the connection message instead
    // of old figures.
    _financialsSummaryData = null;

    await Task.CompletedTask;
  }

  private async Task RetryLoadingTabDataAsync()
  {
    // The request goes to the landing page model; nothing here waits for the reload to finish.
    NavigationHelper.SendDataToModel<IProjectFinancialsSummaryViewModel, IProjectFinancialsLandingPageViewModel>(LoadDataRequest.RetryLoadData);

    await Task.CompletedTask;
  }

  /// <summary>
  /// This method requires _financialsSummaryData to be non-null, which the calling branch in
  /// ProcessReceivedDataAsync ensures.
  /// </summary>
  private async Task SetUIElementPropertiesAsync()
  {
    BasePrice = _financialsSummaryData.BasePrice;
    BasePriceLabelText = _financialsSummaryData.BasePriceLabelText;
    SelectionsTotal = _financialsSummaryData.SelectionsTotal;
    ChangeOrdersTotal = _financialsSummaryData.ChangeOrdersTotal;
    ChangeOrderLabelText = _financialsSummaryData.ChangeOrderLabelText;
    TotalPrice = _financialsSummaryData.TotalPrice;
    TotalPriceLabelText = _financialsSummaryData.TotalPriceLabelText;
    TotalPayments = _financialsSummaryData.TotalPayments;
    BudgetAdjustmentsTotal = _financialsSummaryData.BudgetAdjustmentsTotal;

    // The budget adjustments row appears only when the price is derived from the budget.
    IsBudgetAdjustmentsLabelVisible =
      _financialsSummaryData.FinancialStructure == ProjectFinancialStructure.PriceIsFromBudget;

    // Invoice figures appear only when invoices are both enabled and counted toward the
    // financials.
    IsInvoiceDataVisible = _financialsSummaryData.HasInvoicesEnabled &&
                           _financialsSummaryData.HasInvoicesContributingToFinancials;
    InvoicedAmountLabelText = _financialsSummaryData.InvoicedAmountLabelText;
    InvoicedAmount = _financialsSummaryData.InvoicedAmount;

    IsChangeOrdersLabelVisible = _currentProjectHelper.IsProjectChangeOrdersVisible;
    IsSelectionsLabelVisible = _currentProjectHelper.IsProjectSelectionsVisible;

    UserCurrencySymbol = _currentProjectHelper.ProjectCurrencySymbol;

    // The flag is read from persisted storage and defaults to false when the key is absent.
    IsCostToCompleteFeatureEnabled = _persistedDataWrapper.GetObject("IsCostToCompleteEnabledKey", false);

    // The visibility flag needs both budget access and the feature flag. The values below are
    // filled whenever the feature is on, even if this user cannot see them.
    ShowCostToComplete = _isCurrentUserCanViewBudgetTab && IsCostToCompleteFeatureEnabled;
    if (IsCostToCompleteFeatureEnabled)
    {
      // The remaining balance is computed here rather than taken from the data. For example, a
      // TotalPrice of 10000 and TotalPayments of 2500 give 7500.
      RemainingBalance = TotalPrice - TotalPayments;
      CostToComplete = _financialsSummaryData.CostToComplete;
      CostToCompleteLabel = _financialsSummaryData.CostToCompleteLabel;
      AmountDueLabelText = _financialsSummaryData.AmountDueLabelText;
      AmountDue = _financialsSummaryData.AmountDue;
    }
    await Task.CompletedTask;
  }
  
  #endregion


  /// <summary>
  /// This forwards to the base IsBusy, so the interface and the class share one busy flag.
  /// </summary>
  bool INavigatingViewModel.IsBusy
  {
    get => IsBusy;
    set => IsBusy = value;
  }
}
