namespace SyreRa.Core.Entities.Requests.Projects.Financials;

/// <summary>
/// The actual costs booked against one accounting code of a project.
/// </summary>
public class BudgetActualsRequest : ProjectBaseRequest
{
    public int AccountingCodeId { get; set; }
}
