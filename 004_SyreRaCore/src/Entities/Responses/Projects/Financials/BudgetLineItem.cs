using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Projects.Financials;

public class BudgetLineItem
{
    public BudgetLineType BudgetLineType { get; set; }

    public int AssociationId { get; set; }

    public string DisplayName { get; set; }

    public decimal RevisedBudgetAmount { get; set; }

    /// <summary>
    /// For an Other or Recurring line: a specification (true) or a selection (false).
    /// </summary>
    public bool IsSpecificationSelectionItem { get; set; }
}
