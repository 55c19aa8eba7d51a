/*
 * Wrapper that holds the list of budget actual transactions.
 */
namespace SyreRa.Core.Entities.Responses.Projects.Financials;

public class BudgetActualsResponseData
{
    public List<BudgetActual> BudgetActuals { get; set; }
}
