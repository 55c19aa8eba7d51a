/*
 * Async fetch of a project's spec and selection categories, taking a secondsToRefresh count with
 * the project id.
 */
using SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;

namespace SyreRa.Core.Entities.Interfaces.Repositories.SpecsAndSelections;

public interface ISpecsAndSelectionsServiceRepository
{
    Task<List<SpecAndSelectionCategory>> GetProjectSpecsAndSelectionCategories(int projectId, int secondsToRefresh);
}
