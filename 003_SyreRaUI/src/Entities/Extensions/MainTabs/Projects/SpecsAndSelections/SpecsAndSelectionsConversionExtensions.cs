/*
 * Builds display models for spec and selection categories, cost lines and estimate user columns.
 * Money is formatted with GetCurrencyString and the caller's currency symbol. Flags decide whether
 * a total or charge is shown or left empty.
 */
using SyreRa.Components.DisplayModels;
using SyreRa.Components.MarkupExtensions;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Requests.Projects.SpecsAndSelections;
using SyreRa.Core.Entities.Responses.Projects.Financials;
using SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.DisplayModels.Projects.SpecsAndSelections;
using CommunityToolkit.Maui.Core.Extensions;

namespace SyreRa.UI.Entities.Extensions.MainTabs.Projects.SpecsAndSelections;

public static class SpecsAndSelectionsConversionExtensions
{
    /// <summary>
    /// The category's ItemId becomes the TypeId used for selection.
    /// </summary>
    public static SelectableItemDisplayModel GetCategoryDisplayModel(this SpecAndSelectionCategory specAndSelectionCategory, bool isSelected = false) =>
        new() { Description = specAndSelectionCategory.Name, TypeId = specAndSelectionCategory.ItemId, IsSelected = isSelected};

    /// <summary>
    /// The unit name gets a trailing space only when it is not blank, so the text reads "2.5 ft x
    /// …" with a unit or "2.5 x …" without. The format "0.###" keeps up to three decimals without
    /// trailing zeros: 2.5000 gives "2.5" and 1.23456 gives "1.235". Amount shows SellPrice, while
    /// the secondary text shows UnitCost.
    /// </summary>
    public static DefaultTwoRowAmountDisplayModel GetCostLineDisplayModel(this SpecAndSelectionCostLine costLine, string currencySymbol)
    {
        var contractorUnitOfMeasureValue = costLine.ContractorUnitOfMeasureName.IsBlank() ? string.Empty : costLine.ContractorUnitOfMeasureName + " ";
        
        return new DefaultTwoRowAmountDisplayModel
        {
            PrimaryText = costLine.Description,
            Amount = costLine.SellPrice,
            SecondaryText = $"{costLine.Quantity:0.###} {contractorUnitOfMeasureValue}x {costLine.UnitCost.GetCurrencyString(currencySymbol)}",
            TemporaryGuid = costLine.TemporaryGuid
        };  
    }

    /// <summary>
    /// This overload returns a different model type and passes the visibility flag to its
    /// constructor. The formatted total comes from ExtendedCost only when
    /// setFormattedCostLineAmount is true, otherwise it is empty.
    /// </summary>
    public static SpecAndSelectionCostLineItemDisplayModel GetCostLineDisplayModel(this SpecAndSelectionCostLine costLine, string currencySymbol, bool isExtendedCostVisble, bool setFormattedCostLineAmount) =>
        new(isExtendedCostVisble)
        {
            Description = costLine.Description,
            FormattedTotalCostLineAmount = setFormattedCostLineAmount ? costLine.ExtendedCost.GetCurrencyString(currencySymbol) : string.Empty
        };
    
    /// <summary>
    /// ChevronText carries the formatted amount only when showUserColumnCharge is true, otherwise
    /// an empty string.
    /// </summary>
    public static DefaultTwoRowDisplayModel GetBasicEstimateUserColumnDisplay(this EstimateUserColumn estimateUserColumn, string currencySymbol, bool showUserColumnCharge) => new()
    {
        PrimaryText = estimateUserColumn.ChargeName,
        ChevronText =  showUserColumnCharge? estimateUserColumn.Amount.GetCurrencyString(currencySymbol) : string.Empty
    };
}
