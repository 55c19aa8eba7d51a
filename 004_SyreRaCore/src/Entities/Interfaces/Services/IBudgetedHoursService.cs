/*
 * Reads a project's budgeted hours against actuals and updates one BudgetHourDetails item,
 * returning an OperationResult.
 */
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Projects.Hours;

namespace SyreRa.Core.Entities.Interfaces.Services;

public interface IBudgetedHoursService
{
    Task<BudgetHoursToActualsResponse> GetBudgetHoursToActualsAsync(int projectId);
    Task<OperationResult> UpdateBudgetHourAsync(BudgetHourDetails budgetHour, int projectId);
}
