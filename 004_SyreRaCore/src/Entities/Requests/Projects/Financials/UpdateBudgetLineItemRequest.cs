using SyreRa.Core.Entities.Responses.Projects.Financials;

namespace SyreRa.Core.Entities.Requests.Projects.Financials;

/// <summary>
/// One budget line item to save for a project.
/// </summary>
public class UpdateBudgetLineItemRequest : ProjectBaseRequest
{
    public AccountingCodeBudgetLineItem BudgetLineItem { get; set; }
}
