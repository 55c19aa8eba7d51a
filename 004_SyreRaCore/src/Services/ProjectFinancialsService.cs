/*
 * Each call builds a request from the HTTP helper's base request, sets the project id and any
 * extra field, and posts it to ProjectFinancials/ plus the method name. The name comes from
 * nameof, so renaming a method changes its route.
 */
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests.Projects;
using SyreRa.Core.Entities.Requests.Projects.Financials;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Projects.Financials;

namespace SyreRa.Core.Services;

/// <summary>
/// A project's budget, actual costs and estimate settings.
/// </summary>
public class ProjectFinancialsService(IHttpHelper httpHelper) : ServiceBase, IProjectFinancialsService
{
    private readonly IHttpHelper _httpHelper = httpHelper;

    protected override string ControllerName => "ProjectFinancials";

    /// <summary>
    /// Uses the plain ProjectBaseRequest, since the summary needs no field other than the project
    /// id.
    /// </summary>
    public async Task<ProjectFinancialsSummaryBudgetData> GetProjectFinancialsSummaryBudgetData(int projectId)
    {
        var request = _httpHelper.GetBaseRequest<ProjectBaseRequest>();
        request.ProjectId = projectId;
        return await _httpHelper.SendRequest<ProjectFinancialsSummaryBudgetData, ProjectBaseRequest>(request, $"{ControllerName}/{nameof(GetProjectFinancialsSummaryBudgetData)}");
    }

    /// <summary>
    /// The accounting code id is sent next to the project id, so actuals are asked for one code of
    /// one project.
    /// </summary>
    public async Task<BudgetActualsResponseData> GetBudgetActuals(int projectId, int accountingCodeId)
    {
        var request = _httpHelper.GetBaseRequest<BudgetActualsRequest>();
        request.ProjectId = projectId;
        request.AccountingCodeId = accountingCodeId;
        return await _httpHelper.SendRequest<BudgetActualsResponseData, BudgetActualsRequest>(request, $"{ControllerName}/{nameof(GetBudgetActuals)}");
    }

    /// <summary>
    /// The whole line item object is sent as given, and the result is an OperationResult, not the
    /// updated item.
    /// </summary>
    public async Task<OperationResult> UpdateBudgetLineItem(AccountingCodeBudgetLineItem budgetLineItem, int projectId)
    {
        var request = _httpHelper.GetBaseRequest<UpdateBudgetLineItemRequest>();
        request.ProjectId = projectId;
        request.BudgetLineItem = budgetLineItem;
        return await _httpHelper.SendRequest<OperationResult, UpdateBudgetLineItemRequest>(request, $"{ControllerName}/{nameof(UpdateBudgetLineItem)}");
    }

    /// <summary>
    /// Same request shape as the budget summary, a project id alone, posted to
    /// GetProjectEstimateInfo.
    /// </summary>
    public async Task<ProjectEstimateInfoResponse> GetProjectEstimateInfo(int projectId)
    {
        var request = _httpHelper.GetBaseRequest<ProjectBaseRequest>();
        request.ProjectId = projectId;
        return await _httpHelper.SendRequest<ProjectEstimateInfoResponse, ProjectBaseRequest>(request, $"{ControllerName}/{nameof(GetProjectEstimateInfo)}");
    }
}
