/*
 * Wraps one EstimateSpecAndSelectionItem as the detail of a selection.
 */
namespace SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;

public class SelectionItemDetailResponse
{

    public EstimateSpecAndSelectionItem SelectionItemDetail { get; set; }
}
