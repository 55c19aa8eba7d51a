/*
 * Returns several EstimateSpecAndSelectionItem details in one list.
 */
namespace SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;

public class SpecAndSelectionDetailsListResponse
{
    public List<EstimateSpecAndSelectionItem> SelectionDetailList { get; set; }
}
