namespace SyreRa.Core.Entities.Responses.Projects.Hours;

/// <summary>
/// A project's budgeted hours by cost code, with the hours left over all of them.
/// </summary>
public class BudgetHoursToActuals
{
    public decimal RemainingHoursTotal { get; set; }

    public List<BudgetHourDetails> BudgetHourList { get; set; }
}
