/*
 * Reports a selection update: error flag, integer error codes, updated item and its id.
 */
namespace SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;

public class UpdateSelectionItemResponse
{
    public bool ValidationError { get; set; }

    public int[] ValidationErrorList { get; set; }

    public EstimateSpecAndSelectionItem UpdatedSelectionItem { get; set; }

    public int ItemId { get; set; }
}
