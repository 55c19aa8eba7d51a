using SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;

namespace SyreRa.Core.Entities.Requests.Projects.SpecsAndSelections;

public class UpdateSelectionItemRequest
{
    public int ProjectId { get; set; }

    public EstimateSpecAndSelectionItem SelectionToUpdate { get; set; }
}
