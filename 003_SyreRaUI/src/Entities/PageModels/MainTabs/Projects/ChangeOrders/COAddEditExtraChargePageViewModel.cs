/*
 * Drives a page for adding or editing a single extra charge or tax line on a change order.
 * Transferred data chooses the mode and supplies the shared ChangeOrderDetails object. The Load
 * command then fetches project estimate info, fills the charge type and tax calculation pickers,
 * and restores values when editing, while property setters recompute the total as the user edits.
 * Edits stay in this view model until PopOutToAddEditChangeOrder passes validation; they are then
 * copied into the details, which are sent to the add/edit change order view model before the page
 * pops. BlockExecutingAppearingCommand is set before leaving for a sub page or validating, so the
 * next Load run skips reloading and keeps the user's entries.
 */
using System.Windows.Input;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Enums.MainTabs.Projects.Financials;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.FinancialServices;
using SyreRa.Core.Entities.Responses.Projects.ChangeOrders;
using SyreRa.Core.Entities.Responses.Projects.Financials;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.DataTransfer.Settings;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.Extensions;
using SyreRa.UI.Entities.Extensions.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.Interfaces.Settings;
using SyreRa.UI.Entities.PageModels.Base;
using Microsoft.Maui.Controls;
using MvvmHelpers;
using Microsoft.Extensions.DependencyInjection;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.ChangeOrders;

/// <summary>
/// IsBusy, LoadCompleted, BlockExecutingAppearingCommand, Navigation and the translation and error
/// helpers used below are not declared in this class, so they come from NavigatingViewModel.
/// </summary>
public class COAddEditExtraChargePageViewModel : NavigatingViewModel, ICOAddEditExtraChargePageViewModel
{
    #region Fields

    private string _pageTitle;
    /// <summary>
    /// Assigned only by the TransferredData setter and dereferenced throughout loading, calculation
    /// and saving, so TransferredData must be set before Load runs.
    /// </summary>
    private ChangeOrderExtraChargePageDataTransfer _extraChargeDataTransfer;
    private string _userCurrencySymbol;

    // Services
    private readonly ICurrentProjectHelper _currentProjectHelper;

    // Model properties
    private string _description;
    private decimal _clientPrice;
    private decimal _revisedBudget;
    /// <summary>
    /// Derived value, written by CalculateExtraChargeTotal from the client price or from the tax
    /// amount or rate.
    /// </summary>
    private decimal _extraChargeTotal;
    private SelectableItemDisplayModel _selectedChargeType;
    private SelectableItemDisplayModel _selectedTaxCalculation;
    private SelectableItemDisplayModel _accountingCode;
    private ObservableRangeCollection<SelectableItemDisplayModel> _availableChargeTypes;
    private ObservableRangeCollection<SelectableItemDisplayModel> _taxCalculations;

    // Additional Services
    private readonly IFinancialServiceRepository _financialServiceRepository;

    // Local variables
    private ProjectEstimateInfoResponse _projectEstimateInfoResponse;
    private bool _isTaxCalculationsVisible;
    private decimal _taxAmount;
    private decimal _taxRate;
    /// <summary>
    /// True when the tax calculation with TypeId 0 (Amount) is selected; false for Rate.
    /// </summary>
    private bool _isAmountCalculationSelected;
    private bool _isAccountingCodeRowEnabled;
    private bool _isRevisedBudgetRowEnabled;
    private bool _isRevisedBudgetRowVisible;
    private string _clientPriceText;
    private bool _isBudgetTrackingOn;
    private bool _isClientPriceRowVisible;
    /// <summary>
    /// The same object the transfer carries; UpdateChangeOrderDetails writes into it and it is sent
    /// back on a successful pop.
    /// </summary>
    private ChangeOrderDetails _changeOrderDetails;
    private readonly IValidationHelper _validationHelper;
    private readonly ICustomAlertHelper _customAlertHelper;

    #endregion

    #region Constructor

    public COAddEditExtraChargePageViewModel(ICustomAlertHelper customAlertHelper, IValidationHelper validationHelper, IFinancialServiceRepository financialServiceRepository, ICurrentProjectHelper currentProjectHelper, IAnalyticsService analyticsService, IMessageDialogService dialogService, IUserDataHelper userDataHelper, INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        // Initialize commands
        Load = BaseCommand.FromTask(async () => await LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds));
        NavigateToAccountingCodeSettingsPage = BaseCommand.FromTask(NavigateToAccountingCodeSettingsPageAsync);

        // Initialize other fields
        AccountingCode = new SelectableItemDisplayModel { Description = string.Empty, TypeId = -1 };
        AvailableChargeTypes = [];
        TaxCalculations = [];

        // Services
        _currentProjectHelper = currentProjectHelper;
        _financialServiceRepository = financialServiceRepository;
        _validationHelper = validationHelper;
        _customAlertHelper = customAlertHelper;
        PopOutToAddEditChangeOrder = BaseCommand.FromTask(PopOutToAddEditChangeOrderAsync);
    }

    #endregion

    #region Properties

    public string PageTitle
    {
        get => _pageTitle;
        set => SetProperty(ref _pageTitle, value);
    }

    public override object TransferredData
    {
        set
        {
            // Any other payload is ignored and leaves the current state untouched.
            if (value is not ChangeOrderExtraChargePageDataTransfer extraChargeDataTransfer) return;

            _extraChargeDataTransfer = extraChargeDataTransfer;
            _changeOrderDetails = _extraChargeDataTransfer.ChangeOrderDetails;
            UserCurrencySymbol = _currentProjectHelper.ProjectCurrencySymbol;
            // New data clears the block so the next Load performs a full load instead of keeping
            // old entries.
            BlockExecutingAppearingCommand = false;
        }
    }

    public bool IsTaxCalculationsVisible
    {
        get => _isTaxCalculationsVisible;
        set => SetProperty(ref _isTaxCalculationsVisible, value);
    }

    public bool IsAmountCalculationSelected
    {
        get => _isAmountCalculationSelected;
        set => SetProperty(ref _isAmountCalculationSelected, value);
    }

    public string UserCurrencySymbol
    {
        get => _userCurrencySymbol;
        set => SetProperty(ref _userCurrencySymbol, value);
    }

    //-- Model properties
    public string Description
    {
        get => _description;
        set => SetProperty(ref _description, value);
    }

    public decimal ClientPrice
    {
        get => _clientPrice;
        set
        {
            // Assigned directly rather than through SetProperty so the total is recomputed before
            // the change is raised; the notification fires even when the value is unchanged.
            _clientPrice = value;

            // LoadCompleted is false while loading, so values restored in Edit mode do not
            // recompute one by one; the load code calls CalculateExtraChargeTotal itself.
            if (LoadCompleted)
                CalculateExtraChargeTotal();

            OnPropertyChanged();
        }
    }

    public decimal RevisedBudget
    {
        get => _revisedBudget;
        set => SetProperty(ref _revisedBudget, value);
    }

    public decimal ExtraChargeTotal
    {
        get => _extraChargeTotal;
        set => SetProperty(ref _extraChargeTotal, value);
    }

    public ObservableRangeCollection<SelectableItemDisplayModel> AvailableChargeTypes
    {
        get => _availableChargeTypes;
        set => SetProperty(ref _availableChargeTypes, value);
    }

    public SelectableItemDisplayModel SelectedChargeType
    {
        get => _selectedChargeType;
        set
        {
            _selectedChargeType = value;

            // While loading, SetUIElementsForExtraChargeEdit calls this directly with a model
            // built from the stored association id, so the setter skips it.
            if (LoadCompleted)
                SetSelectedChargeTypeUIVisibility(_selectedChargeType);

            OnPropertyChanged();
        }
    }

    public ObservableRangeCollection<SelectableItemDisplayModel> TaxCalculations
    {
        get => _taxCalculations;
        set => SetProperty(ref _taxCalculations, value);
    }

    public SelectableItemDisplayModel SelectedTaxCalculation
    {
        get => _selectedTaxCalculation;
        set
        {
            // The same choice again (an earlier tax page's picker, still bound, hands back what it
            // holds) changes nothing, or the pickers hand it on between them without end.
            if (ReferenceEquals(_selectedTaxCalculation, value))
                return;

            _selectedTaxCalculation = value;

            // Set calculation type
            if (_selectedTaxCalculation is not null)
                IsAmountCalculationSelected = _selectedTaxCalculation.TypeId is 0;

            if (LoadCompleted)
                CalculateExtraChargeTotal();

            OnPropertyChanged();
        }
    }

    public SelectableItemDisplayModel AccountingCode
    {
        get => _accountingCode;
        set => SetProperty(ref _accountingCode, value);
    }

    public ICommand NavigateToAccountingCodeSettingsPage { get; }

    public decimal TaxAmount
    {
        get => _taxAmount;
        set
        {
            _taxAmount = value;

            if (LoadCompleted)
                CalculateExtraChargeTotal();

            OnPropertyChanged();
        }
    }

    public decimal TaxRate
    {
        get => _taxRate;
        set
        {
            _taxRate = value;

            if (LoadCompleted)
            {
                CalculateExtraChargeTotal();
                // TaxAmount follows the computed total, rounded to two places. Example in Rate
                // mode: rate 7.5 and SubTotal 1234.50 give 92.5875, stored as 92.59.
                _taxAmount = Math.Round(ExtraChargeTotal, 2, MidpointRounding.AwayFromZero);
            }

            // The field was written directly to avoid the TaxAmount setter's own recalculation, so
            // its change is raised here by name.
            OnPropertyChanged(nameof(TaxAmount));
            OnPropertyChanged();
        }
    }

    public bool IsAccountingCodeRowEnabled
    {
        get => _isAccountingCodeRowEnabled;
        set => SetProperty(ref _isAccountingCodeRowEnabled, value);
    }

    public bool IsRevisedBudgetRowEnabled
    {
        get => _isRevisedBudgetRowEnabled;
        set => SetProperty(ref _isRevisedBudgetRowEnabled, value);
    }

    public bool IsRevisedBudgetRowVisible
    {
        get => _isRevisedBudgetRowVisible;
        set => SetProperty(ref _isRevisedBudgetRowVisible, value);
    }

    public string ClientPriceText
    {
        get => _clientPriceText;
        set => SetProperty(ref _clientPriceText, value);
    }

    public bool IsBudgetTrackingOn
    {
        get => _isBudgetTrackingOn;
        set => SetProperty(ref _isBudgetTrackingOn, value);
    }

    public bool IsClientPriceRowVisible
    {
        get => _isClientPriceRowVisible;
        set => SetProperty(ref _isClientPriceRowVisible, value);
    }

    public ICommand PopOutToAddEditChangeOrder { get; }

    #endregion

    #region Private methods

    /// <summary>
    /// LoadDataInternalAsync catches its own exceptions, so IsBusy and LoadCompleted are always
    /// restored after the await.
    /// </summary>
    private async Task LoadDataAsync(int secondsToRefresh)
    {
        IsBusy = true;
        LoadCompleted = false;
        await LoadDataInternalAsync(secondsToRefresh);
        IsBusy = false;
        LoadCompleted = true;
    }

    private async Task LoadDataInternalAsync(int secondsToRefresh)
    {
        try
        {
            // Check if this page appears from the pop action of this page -- new change orders
            if (BlockExecutingAppearingCommand)
            {
                BlockExecutingAppearingCommand = false;
                // A skipped load still marks loading as done so setter recalculation keeps working
                // for the retained values.
                LoadCompleted = true;
                return;
            }

            // Get drop down data for popup screen
            _projectEstimateInfoResponse =
                await _financialServiceRepository.GetProjectEstimateInfo(_currentProjectHelper.ProjectId, secondsToRefresh);
            // UsesCostCodes decides the client price label and whether charge type, accounting
            // code and client price are required.
            IsBudgetTrackingOn = _projectEstimateInfoResponse.UsesCostCodes;
            await SetUIElements();
            // Sent after SetUIElements has filled AvailableChargeTypes, for listeners waiting
            // on the charge type list.
            MessagingCenter.Instance.Send(this, "ChargeTypesReady");
            ShowErrorScreen = false;
        }
        catch (Exception e)
        {
            ErrorHappened(e, "/Users/runner/work/1/s/SyreRaMobile/UI/Entities/PageModels/MainTabs/Projects/ChangeOrders/COAddEditExtraChargePageViewModel.cs");
        }
    }

    /// <summary>
    /// Runs through ClearModelData. The chained assignments run right to left, and every setter
    /// fires with whatever LoadCompleted holds at that moment.
    /// </summary>
    private async Task ResetUIAsync()
    {
        if (SelectedTaxCalculation is not null) SelectedTaxCalculation.Description = string.Empty;
        PageTitle = Description = ClientPriceText = UserCurrencySymbol = SelectedChargeType.Description = string.Empty;
        TaxRate = ClientPrice = RevisedBudget = ExtraChargeTotal = TaxAmount = 0;
        AccountingCode = new SelectableItemDisplayModel { Description = string.Empty, TypeId = -1 };
        SelectedTaxCalculation = new SelectableItemDisplayModel();
        TaxCalculations.Clear();
        AvailableChargeTypes.Clear();
        SelectedChargeType = new SelectableItemDisplayModel();
        IsTaxCalculationsVisible = IsAmountCalculationSelected = IsAccountingCodeRowEnabled = IsRevisedBudgetRowEnabled = IsBudgetTrackingOn = IsClientPriceRowVisible = false;
        IsRevisedBudgetRowVisible = false;

        await Task.CompletedTask;
    }

    private async Task SetUIElements()
    {
        // The revised budget row appears only for SimpleMargin projects. The label reads
        // RevisedBudget for SimpleBudget; otherwise it reads Client_Price with budget tracking on
        // and Price without it.
        IsRevisedBudgetRowVisible = _currentProjectHelper.FinancialStructure == ProjectFinancialStructure.SimpleMargin;
        ClientPriceText = _currentProjectHelper.FinancialStructure == ProjectFinancialStructure.SimpleBudget ? GetTranslation("RevisedBudget") : GetTranslation(IsBudgetTrackingOn ? "Client_Price" : "Price");
        // The extra charge fee case shows the client price row, and the tax case shows the tax
        // calculation picker instead; exactly one of the two is visible.
        IsClientPriceRowVisible = _extraChargeDataTransfer.IsFromExtraChargeFee;
        IsTaxCalculationsVisible = !_extraChargeDataTransfer.IsFromExtraChargeFee;

        switch (_extraChargeDataTransfer.ExtraChargeState)
        {
            case ChangeOrderExtraChargeState.Add:
            {
                PageTitle = GetTranslation("CreateExtraCharge");
                Description = string.Empty;
                TaxRate = ClientPrice = RevisedBudget = ExtraChargeTotal = TaxAmount = 0;
                AccountingCode = new SelectableItemDisplayModel { Description = string.Empty, TypeId = -1 };
                IsAccountingCodeRowEnabled = IsRevisedBudgetRowEnabled = true;
                break;
            }
            case ChangeOrderExtraChargeState.Edit:
            {
                SetUIElementsForExtraChargeEdit();
                break;
            }
        }

        // Runs after the state-specific setup because it fills the pickers and, for taxes, selects
        // the tax calculation and recomputes.
        await SetExtraChargeBudgetUIElementsAsync();
    }

    /// <summary>
    /// Each field is read from the extra charge half or the tax half of the details, depending on
    /// IsFromExtraChargeFee.
    /// </summary>
    private void SetUIElementsForExtraChargeEdit()
    {
        PageTitle = GetTranslation("EditExtraCharge");
        Description = _extraChargeDataTransfer.IsFromExtraChargeFee ? _changeOrderDetails.ExtraChargeDescription : _changeOrderDetails.TaxName;
        ClientPrice = _changeOrderDetails.ExtraChargeAmount;
        // The stored revised budget is restored only when the row is shown, that is, for
        // SimpleMargin projects.
        if (IsRevisedBudgetRowVisible) RevisedBudget = _extraChargeDataTransfer.IsFromExtraChargeFee ? _changeOrderDetails.ExtraChargeRevisedBudgetAmount : _changeOrderDetails.TaxRevisedBudgetAmount;
        TaxRate = _changeOrderDetails.TaxRate;
        TaxAmount = _changeOrderDetails.TaxAmount;
        var selectedChargeTypeTypeId = _extraChargeDataTransfer.IsFromExtraChargeFee ? _changeOrderDetails.ExtraChargeTypeAssociationId : _changeOrderDetails.TaxTypeAssociationId;
        // A bare model carrying just the TypeId sets row enablement and the accounting code before
        // the picker list exists.
        SetSelectedChargeTypeUIVisibility(new SelectableItemDisplayModel { TypeId = selectedChargeTypeTypeId });
        // Needed because the setters above skip recalculation while LoadCompleted is false.
        CalculateExtraChargeTotal();
    }

    private async Task SetExtraChargeBudgetUIElementsAsync()
    {
    // Change order charges come first, followed by estimate user columns; ReplaceRange swaps the
    // whole list in one step.
    var availableChargeTypes = _projectEstimateInfoResponse.ChangeOrderChargeList.Select(x => x.ConvertToDisplayModel()).ToList();
        availableChargeTypes.AddRange(_projectEstimateInfoResponse.EstimateUserColumnList.Select(c => c.ConvertToDisplayModel()));
        AvailableChargeTypes.ReplaceRange(availableChargeTypes);

        // In Edit mode the stored association id is matched against TypeId. An id of 0 gives an
        // empty model, and an id missing from the list gives null, which validation reports as a
        // missing charge type.
        SelectedChargeType = _extraChargeDataTransfer.ExtraChargeState switch
        {
            ChangeOrderExtraChargeState.Add => new SelectableItemDisplayModel(),
            ChangeOrderExtraChargeState.Edit =>
                _extraChargeDataTransfer.IsFromExtraChargeFee
                    ? _changeOrderDetails.ExtraChargeTypeAssociationId is not 0 ? AvailableChargeTypes.FirstOrDefault(c => c.TypeId == _changeOrderDetails.ExtraChargeTypeAssociationId) : new SelectableItemDisplayModel()
                    : _changeOrderDetails.TaxTypeAssociationId is not 0 ? AvailableChargeTypes.FirstOrDefault(c => c.TypeId == _changeOrderDetails.TaxTypeAssociationId) : new SelectableItemDisplayModel(),
            _ => SelectedChargeType
        };

        if (IsTaxCalculationsVisible)
        {
            TaxCalculations.ReplaceRange(GetTaxCalculations());
            // A stored non-zero rate selects Rate (index 1), otherwise Amount (index 0). For
            // example, TaxRate 5 selects Rate and sets IsAmountCalculationSelected to false.
            SelectedTaxCalculation = _changeOrderDetails.TaxRate is not 0 ? TaxCalculations[1] : TaxCalculations.FirstOrDefault();
            // Called explicitly because the selection setter skips recalculation during loading.
            CalculateExtraChargeTotal();
        }

        await Task.CompletedTask;
    }

    // Selecting a charge type sets "Income Category" and "Client Price Estimate" visibility
    private void SetSelectedChargeTypeUIVisibility(SelectableItemDisplayModel selectedChargeType)
    {
        // TypeId 0 means no charge type, so the rows and accounting code stay as they are. TypeId
        // -1 opens both rows for editing and takes its accounting code from the user or from the
        // stored cost code.
        if (selectedChargeType.TypeId is 0) return;
        if (selectedChargeType.TypeId is -1)
        {
            IsAccountingCodeRowEnabled = true;
            IsRevisedBudgetRowEnabled = true;
        }

        // Set accounting code
        switch (_extraChargeDataTransfer.ExtraChargeState)
        {
            case ChangeOrderExtraChargeState.Add:
            {
                if (selectedChargeType.TypeId is -1)
                {
                    // In Add mode a code the user already picked is kept; only the empty marker is
                    // replaced.
                    if (AccountingCode.TypeId is -1 && AccountingCode.Description == string.Empty)
                        AccountingCode = new SelectableItemDisplayModel { TypeId = -1, Description = string.Empty };
                }
                else
                {
                    SetAccountingCodeWhenCalculationTypeIsNotCost(selectedChargeType.TypeId);
                }

                break;
            }
            case ChangeOrderExtraChargeState.Edit:
            {
                if (selectedChargeType.TypeId is -1)
                {
                    // In Edit mode the saved cost code name and id are restored from the half of
                    // the details that matches the page's case.
                    var costCodeName = _extraChargeDataTransfer.IsFromExtraChargeFee ? _changeOrderDetails.ExtraChargeCostCodeName : _changeOrderDetails.TaxCostCodeName;
                    var costCodeTypeId = _extraChargeDataTransfer.IsFromExtraChargeFee ? _changeOrderDetails.ExtraChargeCostCodeId : _changeOrderDetails.TaxCostCodeId;
                    AccountingCode = new SelectableItemDisplayModel { TypeId = costCodeTypeId, Description = costCodeName };
                }
                else
                {
                    SetAccountingCodeWhenCalculationTypeIsNotCost(selectedChargeType.TypeId);
                }

                break;
            }
        }
    }

    /// <summary>
    /// Only estimate user columns are searched, by EstimateUserColumnId, so an id that comes only
    /// from the change order charge list makes no changes. A column with CostCodeOId -1 lets the
    /// user pick a code; any other column fixes the code and locks the row.
    /// </summary>
    private void SetAccountingCodeWhenCalculationTypeIsNotCost(int selectedChargeTypeId)
    {
        var selectedChargeType = _projectEstimateInfoResponse.EstimateUserColumnList?.FirstOrDefault(c => c.EstimateUserColumnId == selectedChargeTypeId);
        if (selectedChargeType is null) return;
        
        if (selectedChargeType.CostCodeOId is -1)
        {
            IsAccountingCodeRowEnabled = true;
            IsRevisedBudgetRowEnabled = true;
            AccountingCode = new SelectableItemDisplayModel { TypeId = -1, Description = string.Empty };
        }
        else
        {
            // The revised budget stays editable only for LastColumn calculation columns; for
            // others SetRevisedBudget fills it from the total.
            IsRevisedBudgetRowEnabled = selectedChargeType.CalculationType is MarkupMarginType.LastColumn;
            IsAccountingCodeRowEnabled = false;
            // The existing AccountingCode instance is changed in place, so the AccountingCode
            // setter is not called here.
            AccountingCode.Description = selectedChargeType.CostCodeName;
            AccountingCode.TypeId = selectedChargeType.CostCodeOId;
            SetRevisedBudget();
        }
    }

    /// <summary>
    /// Copies the total only when the row is visible and locked. For example, a locked SimpleMargin
    /// row with a client price of 250 gets a RevisedBudget of 250.
    /// </summary>
    private void SetRevisedBudget()
    {
        if (!IsRevisedBudgetRowVisible || IsRevisedBudgetRowEnabled) return;

        RevisedBudget = ExtraChargeTotal;
    }

    /// <summary>
    /// The order fixes the indices the tax selection relies on: Amount at 0 and Rate at 1.
    /// </summary>
    private List<SelectableItemDisplayModel> GetTaxCalculations()
    {
    return
    [
        new SelectableItemDisplayModel { Description = GetTranslation("AmountTaxType"), TypeId = 0 },
        new SelectableItemDisplayModel { Description = GetTranslation("RateTaxType"), TypeId = 1 }
    ];
    }

    /// <summary>
    /// Callback handed to the accounting settings page; results of other settings types are
    /// ignored, and the chosen code is copied into the current instance.
    /// </summary>
    private void UpdateSelectedAccountingCode(AccountSettingsDataTransfer data)
    {
        if (data.Type is not AccountingSettingsType.AccountingCode) return;
        
        AccountingCode.Description = data.ItemDisplay.Description;
        AccountingCode.TypeId = data.ItemDisplay.TypeId;
    }

    /// <summary>
    /// An extra charge total is the client price. A tax total is TaxAmount in Amount mode, or
    /// TaxRate percent of SubTotal in Rate mode; for example, 10 on 500 gives 50.
    /// </summary>
    private void CalculateExtraChargeTotal()
    {
        if (_extraChargeDataTransfer.IsFromExtraChargeFee) ExtraChargeTotal = ClientPrice;
        else ExtraChargeTotal = IsAmountCalculationSelected ? TaxAmount : TaxRate * _changeOrderDetails.SubTotal / 100;

        // Set Revised Budget - If it's an extra charge and "Cost" is selected at "Income Category" (Calculation type is Amount)
        SetRevisedBudget();
    }

    /// <summary>
    /// Writes only the half of the details selected by IsFromExtraChargeFee; the other half is left
    /// untouched.
    /// </summary>
    private void UpdateChangeOrderDetails()
    {
        if (_extraChargeDataTransfer.IsFromExtraChargeFee)
        {
            _changeOrderDetails.ExtraChargeDescription = Description;
            _changeOrderDetails.ExtraChargeAmount = ClientPrice;
            _changeOrderDetails.ExtraChargeTypeAssociationId = SelectedChargeType?.TypeId ?? 0;
            _changeOrderDetails.ExtraChargeCostCodeId = AccountingCode.TypeId;
            _changeOrderDetails.ExtraChargeCostCodeName = AccountingCode.Description;
            _changeOrderDetails.ExtraChargeRevisedBudgetAmount = RevisedBudget;
        }
        else
        {
            // Amount mode stores a zero rate, which makes the next edit of this tax preselect
            // Amount.
            _changeOrderDetails.TaxRate = SelectedTaxCalculation.TypeId == 0 ? decimal.Zero : TaxRate;
            _changeOrderDetails.TaxName = Description;
            _changeOrderDetails.TaxAmount = TaxAmount;
            // A null charge type is stored as 0, the value Edit mode reads back as "none".
            _changeOrderDetails.TaxTypeAssociationId = SelectedChargeType?.TypeId ?? 0;
            _changeOrderDetails.TaxCostCodeId = AccountingCode.TypeId;
            _changeOrderDetails.TaxCostCodeName = AccountingCode.Description;
            _changeOrderDetails.TaxRevisedBudgetAmount = RevisedBudget;
        }
    }

    #endregion

    #region Protected methods

    /// <summary>
    /// Clearing model data resets every field, list and row flag to the empty Add-like state.
    /// </summary>
    protected override Task ClearModelData() => ResetUIAsync();

    #endregion

    #region ICOAddEditExtraChargePageViewModel members

    /// <summary>
    /// Explicit interface member that forwards to the inherited IsBusy.
    /// </summary>
    bool INavigatingViewModel.IsBusy
    {
        get => IsBusy;
        set => IsBusy = value;
    }

    #endregion

    #region Async methods

    private async Task<bool> ValidateExtraChargeAsync()
    {
        // Set before any dialog so the next Load run skips reloading and keeps the entered values.
        BlockExecutingAppearingCommand = true;

        await Task.Delay(0);

        // Change order description is required
        var requiredFields = new List<string>();
        // Description is always required. With budget tracking on, charge type and accounting code
        // are also required, and so is a non-zero client price for extra charges.
        if (!IsBudgetTrackingOn)
        {
            if (Description.IsEmpty()) requiredFields.Add(GetTranslation("Description"));
        }
        else
        {
            if (Description.IsEmpty()) requiredFields.Add(GetTranslation("Description"));
            if (_extraChargeDataTransfer.IsFromExtraChargeFee && ClientPrice == 0) requiredFields.Add(GetTranslation("Client_Price"));
            if (SelectedChargeType?.TypeId is null or 0) requiredFields.Add(GetTranslation("ChargeTypeLabelText"));
            if (AccountingCode.TypeId is -1) requiredFields.Add(GetTranslation("Accounting_Code"));
        }

        // With nothing missing, validation passes and no dialog is shown.
        if (!requiredFields.Any()) return true;

        // Display error message
        var messageDialogData = _validationHelper.GetExtraChargeValidationErrorMessage(requiredFields, GetTranslation("Error_ExtraCharge_Body"));

        // iOS uses the custom alert helper; other platforms use the inherited DisplayMessage.
        if (ClientConstants.BuildConfiguration.Platform is not BuildPlatforms.IOS)
            await DisplayMessage(messageDialogData.Title, messageDialogData.Content, GetTranslation("Ok"));
        else await _customAlertHelper.DisplayCustomAlertAsync(CustomAlertTextAlignType.None, messageDialogData.Title, messageDialogData.Content, GetTranslation("Ok"));

        return false;
    }

    /// <summary>
    /// Sets the block so that returning from the settings page keeps the entries. The callback
    /// updates the code in place, and an empty description passes a fresh -1 marker instead of the
    /// current code.
    /// </summary>
    private async Task NavigateToAccountingCodeSettingsPageAsync()
    {
        BlockExecutingAppearingCommand = true;
        var data = new AccountSettingsDataTransfer
        {
            Type = AccountingSettingsType.AccountingCode,
            GetSelectedItemMethod = UpdateSelectedAccountingCode,
            ItemDisplay = AccountingCode.Description.IsEmpty() ? new SelectableItemDisplayModel() { TypeId = -1 } : AccountingCode
        };
        await NavigationHelper.NavigateAsync<IAccountSettingsPageViewModel>(Navigation, data);
    }

    /// <summary>
    /// Order matters: validate, copy the edits into the details, send the details, then pop; an
    /// invalid form returns and stays on the page.
    /// </summary>
    private async Task PopOutToAddEditChangeOrderAsync()
    {
        var valid = await ValidateExtraChargeAsync();
        if (!valid) return;
        UpdateChangeOrderDetails();
        // The updated details are sent to the add/edit change order view model before this page is
        // popped.
        NavigationHelper.SendDataToModel<ICOAddEditExtraChargePageViewModel, IAddEditChangeOrderPageViewModel>(_changeOrderDetails);
        await NavigationHelper.PopAsync(Navigation, false);
    }

    #endregion
}
