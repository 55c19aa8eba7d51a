/*
 * Answers a project's selection-category request through GetOrRefresh from the base class. It
 * hands over the shared cache, the project id as key, the current contractor id, the refresh age
 * in seconds and a callback to the specs-and-selections service.
 */
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.SpecsAndSelections;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Repository;
using SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;

namespace SyreRa.Core.Repositories.SpecsAndSelections;

/// <summary>
/// Caches each project's selection categories, tagged with the contractor and the fetch time.
/// </summary>
public class SpecsAndSelectionsServiceRepository(ISpecsAndSelectionsService specsAndSelectionsService, IUserDataHelper userDataHelper) : BaseServiceRepository, ISpecsAndSelectionsServiceRepository
{
    private readonly ISpecsAndSelectionsService _specsAndSelectionsService = specsAndSelectionsService;
    private readonly IUserDataHelper _userDataHelper = userDataHelper;
    /// <summary>
    /// Holds one entry per project id, lives as long as this repository instance and is passed to
    /// GetOrRefresh on every call.
    /// </summary>
    private readonly Dictionary<int, GenericBaseRepositoryResponse<List<SpecAndSelectionCategory>>> _categories = [];

    public async Task<List<SpecAndSelectionCategory>> GetProjectSpecsAndSelectionCategories(int projectId, int secondsToRefresh)
    {
        return await GetOrRefresh(_categories, projectId, _userDataHelper.GetUserData().ContractorId, secondsToRefresh,
            async () => await _specsAndSelectionsService.GetProjectSpecsAndSelectionCategories(projectId));
    }
}
