/*
 * Returns a project's estimate settings through BaseServiceRepository.GetOrRefresh, which receives
 * the cache dictionary, the project id as key, the current contractor id, secondsToRefresh and a
 * callback to IProjectFinancialsService. The dictionary belongs to this instance, so entries last
 * only as long as the repository object.
 */
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.FinancialServices;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Repository;
using SyreRa.Core.Entities.Responses.Projects.Financials;

namespace SyreRa.Core.Repositories.FinancialService;

/// <summary>
/// Caches each project's estimate settings per contractor for secondsToRefresh.
/// </summary>
public class FinancialServiceRepository(IProjectFinancialsService projectFinancialsService, IUserDataHelper userDataHelper) : BaseServiceRepository, IFinancialServiceRepository
{
    private readonly IProjectFinancialsService _projectFinancialsService = projectFinancialsService;
    private readonly IUserDataHelper _userDataHelper = userDataHelper;
    /// <summary>
    /// Keyed by project id alone; the contractor travels as a separate argument.
    /// </summary>
    private readonly Dictionary<int, GenericBaseRepositoryResponse<ProjectEstimateInfoResponse>> _estimateInfos = [];

    public async Task<ProjectEstimateInfoResponse> GetProjectEstimateInfo(int projectId, int secondsToRefresh)
    {
        return await GetOrRefresh(_estimateInfos, projectId, _userDataHelper.GetUserData().ContractorId, secondsToRefresh,
            async () => await _projectFinancialsService.GetProjectEstimateInfo(projectId));
    }
}
