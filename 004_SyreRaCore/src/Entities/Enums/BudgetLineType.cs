/*
 * Budget line kinds; All is 0, which makes it the default, and Recurring is 5.
 */
namespace SyreRa.Core.Entities.Enums;

public enum BudgetLineType
{
    All,
    ChangeOrder,
    CostToCost,
    Income,
    Other,
    Recurring
}
