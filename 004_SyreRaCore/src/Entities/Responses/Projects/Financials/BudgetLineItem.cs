using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Projects.Financials;

public class BudgetLineItem
{
    public BudgetLineType BudgetLineType { get; set; }

    public int AssociationId { get; set; }

    public string DisplayName { get; set; }
}
