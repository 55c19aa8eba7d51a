/*
 * Original and revised hours for one selection inside a cost code's budget hours.
 */
namespace SyreRa.Core.Entities.Responses.Projects.Hours;

public class BudgetHourSelection
{
    public string SelectionDisplayName { get; set; }

    public int SelectionId { get; set; }

    public decimal OriginalHours { get; set; }

    public decimal RevisedHours { get; set; }
}
