/*
 * One cost line of a spec or selection, with description, quantity, unit cost, sell price, cost
 * code, unit of measure, display order and its own estimate user columns.
 */
using SyreRa.Core.Entities.Responses.Projects.Financials;

namespace SyreRa.Core.Entities.Requests.Projects.SpecsAndSelections;

public class SpecAndSelectionCostLine
{
    public string ContractorUnitOfMeasureName { get; set; }

    public string Description { get; set; }

    public decimal SellPrice { get; set; }

    public decimal Quantity { get; set; }

    public decimal UnitCost { get; set; }

    public Guid TemporaryGuid { get; set; }

    /// <summary>
    /// ExtendedCost is stored as it is given; nothing in this class recomputes it when Quantity or
    /// UnitCost change.
    /// </summary>
    public decimal ExtendedCost { get; set; }

    public string Notes { get; set; }

    public int ContractorUnitOfMeasureId { get; set; }

    public int ContractorEstimateCostTypeId { get; set; }

    public int CostCodeOId { get; set; }

    public string CostCodeName { get; set; }

    public int EstimateId { get; set; }

    public List<EstimateUserColumn> EstimateUserColumnList { get; set; }

    public int DisplayOrder { get; set; }
}
