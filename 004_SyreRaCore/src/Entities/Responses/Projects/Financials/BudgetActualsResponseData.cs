namespace SyreRa.Core.Entities.Responses.Projects.Financials;

public class BudgetActualsResponseData
{
    public string BudgetActuals { get; set; }
}
