/*
 * Budget line for one accounting code, holding the original, revised, committed, actual and
 * projected amounts, a note with its client visibility flag, and nested budget lines.
 */
namespace SyreRa.Core.Entities.Responses.Projects.Financials;

public class AccountingCodeBudgetLineItem
{
    public string DisplayName { get; set; }

    public bool IsComplete { get; set; }

    public bool HasActualDetails { get; set; }

    public int AccountingCodeId { get; set; }

    /// <summary>
    /// The amounts are stored as they are given; nothing in this class computes or checks how they
    /// relate, for example the projected total against the revised budget.
    /// </summary>
    public decimal BudgetAmount { get; set; }

    public decimal RevisedBudgetAmount { get; set; }

    public decimal CommittedAmount { get; set; }

    public decimal ActualAmount { get; set; }

    public decimal ProjectedCostToCompleteAmount { get; set; }

    public decimal ProjectedTotalAmount { get; set; }

    public decimal DifferenceFromRevisedBudgetTotalAmount { get; set; }

    public decimal PricePerSquareAmount { get; set; }

    public bool IsNoteVisibleToClients { get; set; }

    public string Note { get; set; }

    public List<BudgetLineItem> BudgetLineList { get; set; }

    public decimal ProjectedPortionOfTotalAmount { get; set; }
}
