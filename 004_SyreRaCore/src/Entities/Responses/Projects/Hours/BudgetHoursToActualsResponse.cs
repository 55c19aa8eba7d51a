namespace SyreRa.Core.Entities.Responses.Projects.Hours;

public class BudgetHoursToActualsResponse
{
}
