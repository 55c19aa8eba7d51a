/*
 * Edits one spec and selection cost line and keeps a SpecAndSelectionCostLine save request in step
 * with it, since most setters also write their value into that private object. Changing Quantity
 * or UnitCost recomputes the price. When extended cost is shown, ExtendedCost passes through the
 * markup and margin columns and then the tax columns to give TotalCostLineAmount; otherwise the
 * total is quantity times unit cost. GetSpecAndSelectionCostLineToSave copies the column edits
 * into the request and returns it.
 */
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Enums.MainTabs.Projects.Financials;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Requests.Projects.SpecsAndSelections;
using SyreRa.UI.Entities.DisplayModels.Projects.Financials;
using MvvmHelpers;

namespace SyreRa.UI.Entities.DisplayModels.Projects.SpecsAndSelections;

public class SpecAndSelectionCostLineItemDisplayModel : ObservableObject
{
    private decimal _unitCost;
    private decimal _quantity;
    private decimal _extendedCost;
    private decimal _totalCostLineAmount;
    private string _description;
    private string _notes;
    private string _formattedTotalCostLineAmount;
    private SelectableItemDisplayModel _accountingcodeDisplayModel;
    private SelectableItemDisplayModel _selectedCostType;
    private SelectableItemDisplayModel _selectedUnitType;
    private bool _isExtendedCostVisible;
    /// <summary>
    /// False only while a constructor runs, so the setters it calls skip the column pricing and
    /// default-rate work; each constructor sets it back to true at its end.
    /// </summary>
    private readonly bool _shouldFireUpdateTotalCost;
    private ObservableRangeCollection<MarkupMarginAndTaxEditorDisplayModel> _markupMarginAndTaxDisplayList;
    /// <summary>
    /// The request filled in by the setters; it must exist before any setter that writes to it
    /// runs, or that setter throws.
    /// </summary>
    private readonly SpecAndSelectionCostLine _specAndSelectionToSave;
    public ObservableRangeCollection<SelectableItemDisplayModel> AvailableUnitTypes { get; set; } = new ObservableRangeCollection<SelectableItemDisplayModel>();
    public ObservableRangeCollection<SelectableItemDisplayModel> AvailableCostTypes { get; set; } = new ObservableRangeCollection<SelectableItemDisplayModel>();
    /// <summary>
    /// Builds an empty line with quantity 1, unit cost 0, blank text and accounting code -1, which
    /// leaves the request with cost code id -1 and no name. IsExtendedCostVisible is set first
    /// because the Quantity setter branches on it. When extended cost is shown, TotalCostLineAmount
    /// stays 0 until UpdateTotalCost is called.
    /// </summary>
    public SpecAndSelectionCostLineItemDisplayModel(bool isExtendedCostVisible)
    {
        _shouldFireUpdateTotalCost = false;
        IsExtendedCostVisible = isExtendedCostVisible;
        MarkupMarginAndTaxDisplayList = new ObservableRangeCollection<MarkupMarginAndTaxEditorDisplayModel>();
        _specAndSelectionToSave = new SpecAndSelectionCostLine { EstimateUserColumnList = new() };
        AccountingCodeDisplayModel = new SelectableItemDisplayModel { TypeId = -1 };
        SelectedCostType = new SelectableItemDisplayModel();
        SelectedUnitType = new SelectableItemDisplayModel();
        Quantity = decimal.One;
        Description = Notes = string.Empty;
        _shouldFireUpdateTotalCost = true;
    }
    /// <summary>
    /// Loads an existing line. Only TemporaryGuid and EstimateId are copied straight into the new
    /// request; unit cost, quantity and text go through their setters, and cost code, cost type and
    /// unit type are not taken from costLineToSave. Description must not be null because it is
    /// trimmed without a check; a null Notes stays null.
    /// </summary>
    public SpecAndSelectionCostLineItemDisplayModel(SpecAndSelectionCostLine costLineToSave, bool isExtendedCostVisible)
    {
        _shouldFireUpdateTotalCost = false;
        IsExtendedCostVisible = isExtendedCostVisible;
        MarkupMarginAndTaxDisplayList = new ObservableRangeCollection<MarkupMarginAndTaxEditorDisplayModel>();
        _specAndSelectionToSave = new SpecAndSelectionCostLine
        {
            TemporaryGuid = costLineToSave.TemporaryGuid,
            EstimateId = costLineToSave.EstimateId,
            EstimateUserColumnList = new()
        };
        // UnitCost is set while quantity is still 0, so its product is 0; the Quantity line gives
        // the real one, e.g. 4 × 2.50 = 10.
        UnitCost = costLineToSave.UnitCost;
        Quantity = costLineToSave.Quantity;
        Description = costLineToSave.Description.TrimEnd();
        Notes = costLineToSave.Notes?.TrimEnd();
        _shouldFireUpdateTotalCost = true;
    }
    public string Description
    {
        get => _description;
        set
        {
            _description = value;
            OnPropertyChanged(nameof(Description));
            _specAndSelectionToSave.Description = value;
        }
    }
    public ObservableRangeCollection<MarkupMarginAndTaxEditorDisplayModel> MarkupMarginAndTaxDisplayList
    {
        get => _markupMarginAndTaxDisplayList;
        set
        {
            _markupMarginAndTaxDisplayList = value;
            OnPropertyChanged(nameof(MarkupMarginAndTaxDisplayList));
        }
    }
    public SelectableItemDisplayModel SelectedUnitType
    {
        get => _selectedUnitType;
        set
        {
            _selectedUnitType = value;
            OnPropertyChanged(nameof(SelectedUnitType));
            _specAndSelectionToSave.ContractorUnitOfMeasureId = value?.TypeId ?? -1;
            _specAndSelectionToSave.ContractorUnitOfMeasureName = value?.Description ?? string.Empty;
        }
    }
    public SelectableItemDisplayModel SelectedCostType
    {
        get => _selectedCostType;
        set
        {
            // Compared before the field changes; with the same type id the notification still
            // fires, but the rates and the request's cost type id are left alone.
            var valueChanged = value?.TypeId != _selectedCostType?.TypeId;

            _selectedCostType = value;
            OnPropertyChanged(nameof(SelectedCostType));

            if (!valueChanged)
                return;

            // Resets each column's percentage to the new type's default; it does nothing during
            // construction or when extended cost is hidden.
            UpdateEstimateUserColumnMultiplierWithDefaults();
            _specAndSelectionToSave.ContractorEstimateCostTypeId = value?.TypeId ?? -1;
        }
    }
    public decimal Quantity
    {
        get => _quantity;
        set
        {
            _quantity = value;
            OnPropertyChanged(nameof(Quantity));
            UpdateExtendedAndTotalCost();
            _specAndSelectionToSave.Quantity = value;
        }
    }
    public decimal UnitCost
    {
        get => _unitCost;
        set
        {
            _unitCost = value;
            OnPropertyChanged(nameof(UnitCost));
            UpdateExtendedAndTotalCost();
            _specAndSelectionToSave.UnitCost = value;
        }
    }
    public decimal ExtendedCost
    {
        get => _extendedCost;
        set
        {
            _extendedCost = value;
            OnPropertyChanged(nameof(ExtendedCost));
            _specAndSelectionToSave.ExtendedCost = value;
        }
    }
    public SelectableItemDisplayModel AccountingCodeDisplayModel
    {
        get => _accountingcodeDisplayModel;
        set
        {
            _accountingcodeDisplayModel = value;
            OnPropertyChanged(nameof(AccountingCodeDisplayModel));
            _specAndSelectionToSave.CostCodeOId = value?.TypeId ?? -1;
            // A type id of 0 or below keeps that id but clears the name; null stores -1 and an
            // empty name.
            _specAndSelectionToSave.CostCodeName = value is not { TypeId: > 0 } ? string.Empty : value.Description;
        }
    }
    public string Notes
    {
        get => _notes;
        set
        {
            _notes = value;
            OnPropertyChanged(nameof(Notes));
            _specAndSelectionToSave.Notes = value;
        }
    }
    public bool IsExtendedCostVisible
    {
        get => _isExtendedCostVisible;
        set
        {
            _isExtendedCostVisible = value;
            OnPropertyChanged(nameof(IsExtendedCostVisible));
        }
    }
    public decimal TotalCostLineAmount
    {
        get => _totalCostLineAmount;
        set
        {
            _totalCostLineAmount = value;
            OnPropertyChanged(nameof(TotalCostLineAmount));
            _specAndSelectionToSave.SellPrice = value;
        }
    }
    /// <summary>
    /// Nothing in this class assigns it when TotalCostLineAmount changes, so it does not follow the
    /// total on its own.
    /// </summary>
    public string FormattedTotalCostLineAmount
    {
        get => _formattedTotalCostLineAmount;
        set
        {
            _formattedTotalCostLineAmount = value;
            OnPropertyChanged(nameof(FormattedTotalCostLineAmount));
        }
    }
    /// <summary>
    /// With extended cost shown, the product becomes ExtendedCost and then passes through the
    /// columns; otherwise it becomes the total directly and ExtendedCost keeps its old value. E.g.
    /// quantity 3 at 12.50 gives 37.50.
    /// </summary>
    private void UpdateExtendedAndTotalCost()
    {
        if (IsExtendedCostVisible)
        {
            ExtendedCost = Quantity * UnitCost;
            UpdateTotalCost();
        }
        else
        {
            TotalCostLineAmount = Quantity * UnitCost;
        }
    }
    private void UpdateEstimateUserColumnMultiplierWithDefaults()
    {
        if (!IsExtendedCostVisible || !_shouldFireUpdateTotalCost)
            return;

        foreach (var estimateUserColumn in MarkupMarginAndTaxDisplayList)
        {
            // FirstOrDefault yields null when the column has no defaults or none for the selected
            // type, giving a rate of 0; otherwise the multiplier becomes a percent, e.g. 0.15
            // gives 15.
            var currentCostTypeMultiplier = estimateUserColumn.DefaultUserColumnMultipliers?.FirstOrDefault(x => x.ContractorEstimateCostTypeId == SelectedCostType.TypeId);
            estimateUserColumn.PercentageRate = currentCostTypeMultiplier.IsNull() ? decimal.Zero : currentCostTypeMultiplier.Multiplier * 100;
        }
    }
    /// <summary>
    /// Rebuilds the column list on each call, so columns removed since an earlier call drop out,
    /// and returns the same instance the setters keep writing to, not a copy.
    /// </summary>
    public SpecAndSelectionCostLine GetSpecAndSelectionCostLineToSave()
    {
        _specAndSelectionToSave.EstimateUserColumnList.Clear();
        foreach (var estimateUserColumn in MarkupMarginAndTaxDisplayList)
        {
            _specAndSelectionToSave.EstimateUserColumnList.Add(estimateUserColumn.GetUpdatedEstimateUserColumn());
        }
        return _specAndSelectionToSave;
    }
    /// <summary>
    /// Returns early during construction or when extended cost is hidden, leaving
    /// TotalCostLineAmount unchanged.
    /// </summary>
    public void UpdateTotalCost()
    {
        if (!IsExtendedCostVisible || !_shouldFireUpdateTotalCost)
            return;

        // Both lists keep display order, which the running totals depend on; columns of any other
        // type do not affect the price.
        var marginsList = MarkupMarginAndTaxDisplayList
            .Where(x => x.MarkupMarginCalculationType is MarkupMarginType.Markup or MarkupMarginType.Margin)
            .ToList();
        var taxesList = MarkupMarginAndTaxDisplayList
            .Where(x => x.MarkupMarginCalculationType is MarkupMarginType.ProfitsTax or MarkupMarginType.SalesTax)
            .ToList();

        var totalMarkupsPrice = GetTotalMarkupsPrice(marginsList, ExtendedCost);
        TotalCostLineAmount = GetTotalPriceAfterCalculatingMarginsAndTaxes(taxesList, totalMarkupsPrice);
    }
    /// <summary>
    /// Starts from the extended cost and adds each column in order, rounded to cents away from
    /// zero, while the stored column amount stays unrounded. Markup is a percent of ExtendedCost
    /// alone, but Margin is a percent of the running total, so order matters: from 100, Markup 10%
    /// then Margin 5% gives 110 then 115.50, while Margin first gives 105 then 115.
    /// </summary>
    private decimal GetTotalMarkupsPrice(List<MarkupMarginAndTaxEditorDisplayModel> allMarkups, decimal extendedCost)
    {
        var finalMarkupTotalPrice = extendedCost;
        foreach (var markup in allMarkups)
        {
            if (markup.IsFixedAmountSelected)
            {
                markup.TotalEstimateUserColumnAmount = markup.FixedAmount;
            }
            else
            {
                switch (markup.MarkupMarginCalculationType)
                {
                    case MarkupMarginType.Markup:
                        markup.TotalEstimateUserColumnAmount = ExtendedCost * markup.PercentageRate * 0.01m;
                        break;
                    case MarkupMarginType.Margin:
                        markup.TotalEstimateUserColumnAmount = finalMarkupTotalPrice * markup.PercentageRate * 0.01m;
                        break;
                }
            }
            finalMarkupTotalPrice += Math.Round(markup.TotalEstimateUserColumnAmount, 2, MidpointRounding.AwayFromZero);
        }
        return finalMarkupTotalPrice;
    }
    /// <summary>
    /// Adds each tax column in list order to the markup subtotal, each rounded to cents. ProfitsTax
    /// amounts, fixed or percent, also go into totalMarginTaxableAmount, which later SalesTax
    /// columns tax along with the subtotal.
    /// </summary>
    private decimal GetTotalPriceAfterCalculatingMarginsAndTaxes(List<MarkupMarginAndTaxEditorDisplayModel> allMarginsAndTaxes, decimal markupsCost)
    {
        var finalPriceAfterCalculatingMarginsAndTaxes = markupsCost;
        decimal totalMarginTaxableAmount = 0;
        foreach (var currentEstimateUserColumn in allMarginsAndTaxes)
        {
            if (currentEstimateUserColumn.IsFixedAmountSelected)
            {
                currentEstimateUserColumn.TotalEstimateUserColumnAmount = currentEstimateUserColumn.FixedAmount;
                if (currentEstimateUserColumn.MarkupMarginCalculationType == MarkupMarginType.ProfitsTax)
                    totalMarginTaxableAmount += currentEstimateUserColumn.TotalEstimateUserColumnAmount;
            }
            else
            {
                switch (currentEstimateUserColumn.MarkupMarginCalculationType)
                {
                    case MarkupMarginType.ProfitsTax:
                        // Earlier columns are found by id, so a duplicate id ends the prefix at
                        // its first occurrence. Fixed amounts of earlier columns have already been
                        // set in this loop and join the base.
                        var previousMarginTaxes = allMarginsAndTaxes.TakeWhile(x => (x.EstimateUserColumnId != currentEstimateUserColumn.EstimateUserColumnId));
                        var fixedPriceTaxesTotalAmount = markupsCost + previousMarginTaxes
                            .Where(x => x.IsFixedAmountSelected)
                            .Sum(x => x.TotalEstimateUserColumnAmount);

                        // Sums every non-fixed ProfitsTax rate in the whole list, not just earlier
                        // ones, so each column is grossed up over the same share. E.g. base 100
                        // with one 20% column: 100 / 0.8 × 0.2 = 25, which is 20% of the final
                        // 125; two 10% columns give 12.50 each.
                        var nonFixedPriceTaxesTotalRate = allMarginsAndTaxes
                            .Where(x => x.MarkupMarginCalculationType == MarkupMarginType.ProfitsTax && !x.IsFixedAmountSelected)
                            .Sum(x => x.PercentageRate);

                        var nonFixedPriceTaxAbleAmountCalculationValue = (100 - nonFixedPriceTaxesTotalRate) * 0.01m;
                        // Rates adding up to 100 leave no share of the price to gross up, so the
                        // column adds nothing.
                        currentEstimateUserColumn.TotalEstimateUserColumnAmount = nonFixedPriceTaxAbleAmountCalculationValue == 0 ? 0
                            : fixedPriceTaxesTotalAmount / nonFixedPriceTaxAbleAmountCalculationValue * currentEstimateUserColumn.PercentageRate * 0.01m;

                        totalMarginTaxableAmount += currentEstimateUserColumn.TotalEstimateUserColumnAmount;
                        break;

                    case MarkupMarginType.SalesTax:
                        // Taxes the subtotal plus only the ProfitsTax amounts of earlier columns,
                        // rounded first: 100 plus 25 at 8% gives 10, but a SalesTax column placed
                        // before the ProfitsTax column gives 8.
                        var taxableAmount = Math.Round(markupsCost + totalMarginTaxableAmount, 2, MidpointRounding.AwayFromZero);
                        currentEstimateUserColumn.TotalEstimateUserColumnAmount = taxableAmount * currentEstimateUserColumn.PercentageRate * 0.01m;
                        break;
                }
            }
            finalPriceAfterCalculatingMarginsAndTaxes += Math.Round(currentEstimateUserColumn.TotalEstimateUserColumnAmount, 2, MidpointRounding.AwayFromZero);
        }
        return finalPriceAfterCalculatingMarginsAndTaxes;
    }
}
