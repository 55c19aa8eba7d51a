/*
 * Project request carrying the estimate spec and selection item to be saved, held in
 * SelectionToUpdate.
 */
using SyreRa.Core.Entities.Requests.Projects;
using SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;

namespace SyreRa.Core.Entities.Requests.Projects.SpecsAndSelections;

public class UpdateSelectionItemRequest : ProjectBaseRequest
{
    public EstimateSpecAndSelectionItem SelectionToUpdate { get; set; }
}
