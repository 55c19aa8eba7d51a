/*
 * Contract that fetches a project's estimate info by project id, given a secondsToRefresh value.
 */
using SyreRa.Core.Entities.Responses.Projects.Financials;

namespace SyreRa.Core.Entities.Interfaces.Repositories.FinancialServices;

public interface IFinancialServiceRepository
{
    Task<ProjectEstimateInfoResponse> GetProjectEstimateInfo(int projectId, int secondsToRefresh);
}
