/*
 * Backs a page for creating or editing one cost line of a spec-and-selection item. The caller sets
 * TransferredData first, which records whether the line is new or in edit and unblocks loading.
 * Load then fetches contractor accounting settings and the project's estimate info, and builds the
 * display model, the cost and unit pickers, and one markup/margin/tax editor per estimate user
 * column. Save validates the line and stamps the estimate id; Delete marks the transfer as
 * Deleted. Both send the same transfer object back to IAddEditSelectionPageViewModel and pop the
 * page.
 */
using System.Windows.Input;
using AutoMapper;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Enums.MainTabs.Projects.Financials;
using SyreRa.Core.Entities.Enums.MainTabs.Projects.SpecsAndSelections;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.ContractorSettings;
using SyreRa.Core.Entities.Interfaces.Repositories.FinancialServices;
using SyreRa.Core.Entities.Models.Projects.SpecificationSheets;
using SyreRa.Core.Entities.Requests.Projects.SpecsAndSelections;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Projects.Financials;
using SyreRa.Core.Entities.Responses.Settings;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Constants;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.SpecsAndSelections;
using SyreRa.UI.Entities.DataTransfer.Settings;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.DisplayModels.Projects.Financials;
using SyreRa.UI.Entities.DisplayModels.Projects.SpecsAndSelections;
using SyreRa.UI.Entities.Extensions;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.Interfaces.Settings;
using SyreRa.UI.Entities.PageModels.Base;
using MvvmHelpers;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Selections;

public class AddEditSpecAndSelectionCostLinePageViewModel : NavigatingViewModel,
    IAddEditSpecAndSelectionCostLinePageViewModel
{
    private readonly IFinancialServiceRepository _financialServiceRepository;
    private readonly IMapper _mapper;
    private readonly ICurrentProjectHelper _currentProjectHelper;
    private readonly ISettingsServiceRepository _settingsServiceRepository;
    private readonly ICustomAlertHelper _customAlertHelper;
    private readonly IValidationHelper _validationHelper;
    /// <summary>
    /// Bound by the page and replaced with a new instance on every successful load, so pickers and
    /// editors live inside it.
    /// </summary>
    private SpecAndSelectionCostLineItemDisplayModel? _costLineDisplayModel;
    /// <summary>
    /// Supplies the cost type and unit of measure lists; its CostTypesList is re-sorted in place on
    /// each load.
    /// </summary>
    private AccountingSettings? _accountingSettings;
    /// <summary>
    /// Supplies ShowMarkUpByRow, the estimate's user columns for a new line, and the EstimateId
    /// stamped on the line at save time.
    /// </summary>
    private ProjectEstimateInfoResponse? _estimateResponse;
    private string _projectCurrencySymbol;
    private string _pageTitle;
    /// <summary>
    /// The same object is mutated here and handed back to the calling page on save or delete; load
    /// code dereferences it, so it must be set before Load runs.
    /// </summary>
    private AddEditSpecAndSelectionCostLineDataTransfer? _dataTransfer;
    private bool _isDeleteCostLineButtonVisible;

    public AddEditSpecAndSelectionCostLinePageViewModel(IValidationHelper validationHelper,
        ICustomAlertHelper customAlertHelper,
        IFinancialServiceRepository financialServiceRepository,
        ICurrentProjectHelper currentProjectHelper, IMapper mapper, ISettingsServiceRepository settingsServiceRepository,
        IAnalyticsService analyticsService,
        IMessageDialogService dialogService, IUserDataHelper userDataHelper, INavigationHelper navigationHelper) : base(
        analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _customAlertHelper = customAlertHelper;
        _validationHelper = validationHelper;
        _currentProjectHelper = currentProjectHelper;
        _financialServiceRepository = financialServiceRepository;
        // Load passes the standard refresh window to the repositories, while Retry passes 1.
        Load = BaseCommand.FromTask(async () => await LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds));
        Retry = BaseCommand.FromTask(async () => await LoadDataAsync(1));
        _settingsServiceRepository = settingsServiceRepository;
        _mapper = mapper;
        NavigateToAccountingSettingsPage =
            BaseCommand.FromTask(async () => await NavigateToAccountingSettingsPageAsync());
        SaveCostLine = BaseCommand.FromTask(async () => await SaveCostLineAsync());
        DeleteCostLine = BaseCommand.FromTask(async () => await DeleteCostLineAsync());
    }

    public override object? TransferredData
    {
        set
        {
            // Data of any other type is ignored, so the previous state and the block on reloading
            // stay unchanged.
            if (value is not AddEditSpecAndSelectionCostLineDataTransfer dataTransfer) return;

            // Clearing the block lets the next Load rebuild the page for this transfer even if an
            // earlier load already ran.
            BlockExecutingAppearingCommand = false;
            _dataTransfer = dataTransfer;
            PageTitle = GetTranslation(_dataTransfer.LineItemState == SpecAndSelectionLineItemState.New
                ? AppResourcesKeyAttributes.CreateACostLine
                : AppResourcesKeyAttributes.EditCostLine);
        }
    }

    public string ProjectCurrencySymbol
    {
        get => _projectCurrencySymbol;
        set => SetProperty(ref _projectCurrencySymbol, value);
    }

    public SpecAndSelectionCostLineItemDisplayModel CostLineDisplayModel
    {
        get => _costLineDisplayModel;
        set => SetProperty(ref _costLineDisplayModel, value);
    }

    public ICommand NavigateToAccountingSettingsPage { get; }

    public ICommand SaveCostLine { get; }

    public string PageTitle
    {
        get => _pageTitle;
        set => SetProperty(ref _pageTitle, value);
    }

    public ICommand DeleteCostLine { get; }

    public bool IsDeleteCostLineButtonVisible
    {
        get => _isDeleteCostLineButtonVisible;
        set => SetProperty(ref _isDeleteCostLineButtonVisible, value);
    }

    private async Task LoadDataAsync(int secondsToRefresh)
    {
        // LoadCompleted stays false while the editors are built, so their UpdateTotalCost
        // callbacks skip recalculation and the total loaded from data is not overwritten.
        LoadCompleted = false;
        IsBusy = true;

        await LoadDataInternalAsync(secondsToRefresh);

        LoadCompleted = true;
        IsBusy = false;
    }

    private async Task LoadDataInternalAsync(int secondsToRefresh)
    {
        try
        {
            // Once a load succeeds, the block is set, so later Load calls keep the user's edits
            // instead of rebuilding the model.
            if (!BlockExecutingAppearingCommand)
            {
                ProjectCurrencySymbol = _currentProjectHelper.ProjectCurrencySymbol;
                _accountingSettings = await _settingsServiceRepository.GetContractorAccountingSettings(secondsToRefresh);
                _estimateResponse =
                    await _financialServiceRepository.GetProjectEstimateInfo(_currentProjectHelper.ProjectId,
                        secondsToRefresh);

                SetUIElements();
                // Sent only after SetUIElements has filled the picker collections, so subscribers
                // see populated lists.
                MessagingCenter.Instance.Send(this, "PickerItemsReady");
                // This is reached only on success; if a fetch throws, the block stays false and
                // Retry can run the whole load again.
                BlockExecutingAppearingCommand = true;
                ShowErrorScreen = false;
            }
        }
        catch (Exception e)
        {
            ErrorHappened(e);
        }
    }

    private void SetUIElements()
    {
        // Only an existing line being edited can be deleted; a New line hides the button.
        IsDeleteCostLineButtonVisible = _dataTransfer!.LineItemState == SpecAndSelectionLineItemState.InEdit;

        // Sorting before the lists are converted makes the cost type picker follow DisplayOrder;
        // the default is the first IsDefault entry in that order, or null if none is marked.
        _accountingSettings!.CostTypesList = _accountingSettings.CostTypesList.OrderBy(x => x.DisplayOrder).ToList();
        var defaultCostType = _accountingSettings.CostTypesList.FirstOrDefault(x => x.IsDefault);

        // The display model takes the inverse of the estimate's ShowMarkUpByRow flag.
        var doesntShowMarkUpByRow = !_estimateResponse.ShowMarkUpByRow;

        if (_dataTransfer.LineItemState == SpecAndSelectionLineItemState.New)
        {
            // For a new line, the cost type is matched by the default's ItemId and falls back to
            // null when there is no default. The unit type is the first unit, and the user columns
            // come from the estimate, sorted by DisplayOrder.
            CostLineDisplayModel = new SpecAndSelectionCostLineItemDisplayModel(doesntShowMarkUpByRow);
            SetAvailableCostAndUnitTypes();

            CostLineDisplayModel.SelectedCostType = CostLineDisplayModel.AvailableCostTypes.FirstOrDefault(x => x.TypeId == defaultCostType?.ItemId);
            CostLineDisplayModel.SelectedUnitType = CostLineDisplayModel.AvailableUnitTypes.FirstOrDefault();
            CostLineDisplayModel.TotalCostLineAmount = 0;
            // Only the estimate's columns are sorted here; an edited line keeps the order of its
            // own saved columns.
            _estimateResponse.EstimateUserColumnList = _estimateResponse.EstimateUserColumnList
                .OrderBy(x => x.DisplayOrder).ToList();

            BuildEstimateUserColumnDisplayList(defaultCostType, _estimateResponse.EstimateUserColumnList);
        }
        else
        {
            // For an edit, the model is seeded from the saved line, and the accounting code is
            // rebuilt from its stored id and name.
            CostLineDisplayModel = new SpecAndSelectionCostLineItemDisplayModel(_dataTransfer.CostLineToSave,
                doesntShowMarkUpByRow);
            SetAvailableCostAndUnitTypes();

            CostLineDisplayModel.AccountingCodeDisplayModel = new SelectableItemDisplayModel
            {
                TypeId = _dataTransfer.CostLineToSave.CostCodeOId,
                Description = _dataTransfer.CostLineToSave.CostCodeName
            };

            // If the saved cost type or unit id is no longer in the pickers' lists, the selection
            // stays null.
            CostLineDisplayModel.SelectedCostType = CostLineDisplayModel.AvailableCostTypes
                .FirstOrDefault(x => x.TypeId == _dataTransfer.CostLineToSave.ContractorEstimateCostTypeId);
            CostLineDisplayModel.SelectedUnitType = CostLineDisplayModel.AvailableUnitTypes
                .FirstOrDefault(x => x.TypeId == _dataTransfer.CostLineToSave.ContractorUnitOfMeasureId);

            // defaultCostType is passed here too but is read only in the New branch.
            BuildEstimateUserColumnDisplayList(defaultCostType,_dataTransfer.CostLineToSave.EstimateUserColumnList);

            // Assigned after the editors exist and while LoadCompleted is still false, so the
            // saved SellPrice is what the page first shows.
            CostLineDisplayModel.TotalCostLineAmount = _dataTransfer.CostLineToSave.SellPrice;
        }
    }

    private void SetAvailableCostAndUnitTypes()
    {
        // ReplaceRange swaps the contents of the existing collections, so bindings to
        // AvailableUnitTypes and AvailableCostTypes stay attached.
        CostLineDisplayModel.AvailableUnitTypes.ReplaceRange(
            _accountingSettings!.ContractorUnitOfMeasureList.ConvertToDisplayList(_mapper));
        CostLineDisplayModel.AvailableCostTypes.ReplaceRange(
            _accountingSettings.CostTypesList.ConvertToDisplayList(_mapper));
    }

    /// <summary>
    /// Builds one editor per column. All editors share the same calculation-type list, where index
    /// 0 is the rate (TypeId 1) and index 1 is the fixed amount (TypeId 2).
    /// </summary>
    private void BuildEstimateUserColumnDisplayList(GenericListItem? defaultCostType,
        List<EstimateUserColumn> estimateUserColumnList)
    {
        var availableCalculationTypes = GetAvailableCalculationTypes();
        var editorDisplayList = new List<MarkupMarginAndTaxEditorDisplayModel>();
        foreach (var estimateUserColumn in estimateUserColumnList)
        {
            var editorDisplay = new MarkupMarginAndTaxEditorDisplayModel
            {
                UpdateTotalCost = () =>
                {
                    // The callback reads LoadCompleted when it fires, not when it is created, so
                    // edits made after loading recalculate the line total.
                    if (LoadCompleted) CostLineDisplayModel.UpdateTotalCost();
                },
                EstimateUserColumnId = estimateUserColumn.EstimateUserColumnId,
                ChargeName = estimateUserColumn.ChargeName,
                AvailableCalculationTypes = availableCalculationTypes,
                MarkupMarginCalculationType = estimateUserColumn.CalculationType,
                DefaultUserColumnMultipliers = estimateUserColumn.CostTypeMultiplierList
            };

            if (_dataTransfer.LineItemState == SpecAndSelectionLineItemState.New)
            {
                // A new line's rate comes from the column's multiplier for the default cost type,
                // scaled to a percent: a multiplier of 0.15 shows as 15. With no default cost type
                // or no matching multiplier, the rate is 0.
                var estimateCostTypeMultiplier = defaultCostType.IsNull()
                    ? null
                    : estimateUserColumn.CostTypeMultiplierList.FirstOrDefault(x =>
                        x.ContractorEstimateCostTypeId == defaultCostType!.ItemId);
                editorDisplay.FixedAmount = 0;
                editorDisplay.PercentageRate =
                    estimateCostTypeMultiplier.IsNull() ? 0 : estimateCostTypeMultiplier!.Multiplier * 100;
                editorDisplay.TotalEstimateUserColumnAmount = 0;
                // New lines always start in rate mode.
                editorDisplay.SelectedType = availableCalculationTypes[0];
            }
            else
            {
                // A calculated column shows its percentage and a fixed amount of 0, while a
                // non-calculated one shows its Amount as the fixed value. For example, Multiplier
                // 0.2 and Amount 40 with ValueIsCalculated true display as rate mode at 20 with a
                // column total of 40.
                editorDisplay.FixedAmount = estimateUserColumn.ValueIsCalculated ? 0 : estimateUserColumn.Amount;
                editorDisplay.PercentageRate = estimateUserColumn.Multiplier * 100;
                editorDisplay.TotalEstimateUserColumnAmount = estimateUserColumn.Amount;

                editorDisplay.SelectedType = estimateUserColumn.ValueIsCalculated
                    ? availableCalculationTypes[0]
                    : availableCalculationTypes[1];
            }

            editorDisplayList.Add(editorDisplay);
        }

        // Replaces any editors from an earlier build in one step.
        CostLineDisplayModel.MarkupMarginAndTaxDisplayList.ReplaceRange(editorDisplayList);
    }

    /// <summary>
    /// A new collection is built on every call. Its labels read as the translated rate with "(%)"
    /// and the translated fixed label with the project's currency symbol.
    /// </summary>
    private ObservableRangeCollection<SelectableItemDisplayModel> GetAvailableCalculationTypes()
    {
        var availableCalculationTypes = new ObservableRangeCollection<SelectableItemDisplayModel>();
        availableCalculationTypes.Add(new SelectableItemDisplayModel
            { Description = GetTranslation(AppResourcesKeyAttributes.Rate) + " (%)", TypeId = 1 });
        availableCalculationTypes.Add(new SelectableItemDisplayModel
            { Description = $"{GetTranslation(AppResourcesKeyAttributes.Fixed)} ({_currentProjectHelper.ProjectCurrencySymbol})", TypeId = 2 });

        return availableCalculationTypes;
    }

    /// <summary>
    /// Nothing needs clearing because every load replaces CostLineDisplayModel and the pickers.
    /// </summary>
    protected override Task ClearModelData() => Task.CompletedTask;

    private async Task DeleteCostLineAsync()
    {
        // The Deleted state travels in the shared transfer object, which is sent back as is;
        // CostLineToSave is left untouched.
        _dataTransfer.LineItemState = SpecAndSelectionLineItemState.Deleted;
        NavigationHelper.SendDataToModel<IAddEditSpecAndSelectionCostLinePageViewModel,
            IAddEditSelectionPageViewModel>(_dataTransfer);
        await NavigationHelper.PopAsync(Navigation, false);
        return;
    }

    private async Task NavigateToAccountingSettingsPageAsync()
    {
        // The settings page receives the current accounting code and reports the user's choice
        // through UpdateSelectedAccountingCode.
        var dataTransfer = new AccountSettingsDataTransfer
        {
            Type = AccountingSettingsType.AccountCode,
            GetSelectedItemMethod = UpdateSelectedAccountingCode,
            ItemDisplay = CostLineDisplayModel.AccountingCodeDisplayModel
        };
        await NavigationHelper.NavigateAsync<IAccountSettingsPageViewModel>(Navigation, dataTransfer);
    }

    private async Task SaveCostLineAsync()
    {
        // The line is built from the display model before validation, so an invalid line leaves
        // the transfer unchanged.
        var costLineToSave = CostLineDisplayModel.GetSpecAndSelectionCostLineToSave();

        var isValidCostLine = await ValidateCostLineAsync(costLineToSave);

        // On failure the page stays open with the user's entries intact, because the alert is
        // shown inside the validation step.
        if (!isValidCostLine) return;

        // This relies on a successful load, since _estimateResponse is only set there.
        costLineToSave.EstimateId = _estimateResponse!.EstimateId;
        _dataTransfer!.CostLineToSave = costLineToSave;

        NavigationHelper.SendDataToModel<IAddEditSpecAndSelectionCostLinePageViewModel,
            IAddEditSelectionPageViewModel>(_dataTransfer);
        await NavigationHelper.PopAsync(Navigation, false);

        return;
    }

    private async Task<bool> ValidateCostLineAsync(SpecAndSelectionCostLine costLineToSave)
    {
        // Every check runs and adds its error code, so a single message can report every problem
        // at once.
        var listOfValidationErrors = new List<int>();


        if (costLineToSave.Description.IsBlank()) listOfValidationErrors.Add(PresentationConstants.ErrorCodes.EstimatingLineDescriptionRequired);

        // A CostCodeOId of -1 counts as no cost code chosen.
        if (costLineToSave.CostCodeOId == -1) listOfValidationErrors.Add(PresentationConstants.ErrorCodes.EstimatingCostCodeRequired);

        // Only percentage-based margin columns count toward the limit, and fixed margins are
        // excluded. Multipliers of 0.50 and 0.45 sum to 0.95 and pass, while 0.60 and 0.40 sum to
        // 1.00 and fail.
        var hasValidCumulativeMultiplierForMargins = costLineToSave.EstimateUserColumnList
            .Where(x => x.CalculationType == MarkupMarginType.Margin && x.ValueIsCalculated).Sum(x => x.Multiplier) <=
                                                     .99M;

        if (!hasValidCumulativeMultiplierForMargins)
            listOfValidationErrors.Add(PresentationConstants.ErrorCodes.EstimatingCombinedSellPriceMarkupMultipliersCannotExceed99Percent);

        // The charge names of columns over 9,999,999.99 are kept so the error message can name
        // them.
        var inValidTotalEstimateUserColumnAmounts = costLineToSave.EstimateUserColumnList
            .FindAll(x => x.Amount > 9_999_999.99M).Select(x => x.ChargeName).ToList();

        if (inValidTotalEstimateUserColumnAmounts.Any())
            listOfValidationErrors.Add(PresentationConstants.ErrorCodes.EstimatingMarkupValueCannotExceed7Point2Digits);

        var messagePrefix = GetTranslation(AppResourcesKeyAttributes
            .SaveSpecsAndSelsCostLineValidationMessageBodyPrefix);

        // The message is built before the empty check, so the helper is called even when the line
        // is valid.
        var validationModel =
            _validationHelper.GetSpecsAndSelectionCostLineErrorMessage(listOfValidationErrors, messagePrefix,
                inValidTotalEstimateUserColumnAmounts);

        if (!listOfValidationErrors.Any()) return true;

        // Android shows the custom alert, and every other platform uses the base DisplayMessage.
        if (ClientConstants.BuildConfiguration.Platform == BuildPlatforms.Android)
            await _customAlertHelper.DisplayCustomAlertAsync(CustomAlertTextAlignType.None, validationModel.Title!,
                validationModel.Content,
                GetTranslation(AppResourcesKeyAttributes.Ok));
        else
            await DisplayMessage(validationModel.Title!, validationModel.Content!,
                GetTranslation(AppResourcesKeyAttributes.Ok));

        return false;
    }

    private void UpdateSelectedAccountingCode(AccountSettingsDataTransfer receivedData)
    {
        // Callback from the accounting settings page; it replaces the display model's accounting
        // code with the item chosen there.
        CostLineDisplayModel.AccountingCodeDisplayModel = receivedData.ItemDisplay;
    }
}
