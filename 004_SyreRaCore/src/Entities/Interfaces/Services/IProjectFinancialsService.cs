/*
 * Project financial reads (summary budget data, budget actuals for one accounting code, estimate
 * info) and an update of one budget line item that returns an OperationResult.
 */
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Projects.Financials;

namespace SyreRa.Core.Entities.Interfaces.Services;

public interface IProjectFinancialsService
{
    Task<ProjectFinancialsSummaryBudgetData> GetProjectFinancialsSummaryBudgetData(int projectId);
    Task<BudgetActualsResponseData> GetBudgetActuals(int projectId, int accountingCodeId);
    Task<OperationResult> UpdateBudgetLineItem(AccountingCodeBudgetLineItem budgetLineItem, int projectId);
    Task<ProjectEstimateInfoResponse> GetProjectEstimateInfo(int projectId);
}
