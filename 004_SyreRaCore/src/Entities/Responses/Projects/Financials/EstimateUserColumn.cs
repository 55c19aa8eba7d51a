/*
 * An estimate user column charge, with its name, amount, multiplier, markup or margin calculation
 * type, per-cost-type multipliers, display order and cost code.
 */
using SyreRa.Core.Entities.Enums.MainTabs.Projects.Financials;

namespace SyreRa.Core.Entities.Responses.Projects.Financials;

public class EstimateUserColumn
{
    public string ChargeName { get; set; }

    public int EstimateUserColumnId { get; set; }

    public decimal Amount { get; set; }

    /// <summary>
    /// This Multiplier is a decimal, while each per-cost-type Multiplier in CostTypeMultiplierList
    /// is an int.
    /// </summary>
    public decimal Multiplier { get; set; }

    public bool ValueIsCalculated { get; set; }

    public MarkupMarginType CalculationType { get; set; }

    public List<EstimateCostTypeMultiplier> CostTypeMultiplierList { get; set; }

    public int DisplayOrder { get; set; }

    public int CostCodeOId { get; set; }

    public string CostCodeName { get; set; }
}
