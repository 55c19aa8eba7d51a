/*
 * Wrapper that holds one BudgetHoursToActuals result.
 */
namespace SyreRa.Core.Entities.Responses.Projects.Hours;

public class BudgetHoursToActualsResponse
{
    public BudgetHoursToActuals BudgetHoursToActuals { get; set; }
}
