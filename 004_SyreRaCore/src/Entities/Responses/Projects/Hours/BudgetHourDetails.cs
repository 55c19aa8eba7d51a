/*
 * Budget hours for one cost code, with original, revised, actual and remaining hours, notes and
 * per-selection hours; RemainingHours is stored as given, not computed.
 */
namespace SyreRa.Core.Entities.Responses.Projects.Hours;

public class BudgetHourDetails
{
    public string AccountingCodeDisplayName { get; set; }

    public decimal RemainingHours { get; set; }

    public int CostCodeId { get; set; }

    public decimal OriginalHours { get; set; }

    public decimal RevisedHours { get; set; }

    public List<BudgetHourSelection> BudgetHourSelectionList { get; set; }

    public decimal ActualHours { get; set; }

    public string Notes { get; set; }
}
