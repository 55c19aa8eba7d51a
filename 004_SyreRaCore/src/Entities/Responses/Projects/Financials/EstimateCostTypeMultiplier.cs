/*
 * Pairs an estimate cost type ID with an integer multiplier.
 */
namespace SyreRa.Core.Entities.Responses.Projects.Financials;

public class EstimateCostTypeMultiplier
{
    public int ContractorEstimateCostTypeId { get; set; }

    public int Multiplier { get; set; }
}
