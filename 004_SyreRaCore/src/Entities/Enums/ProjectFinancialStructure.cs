/*
 * Eight financial structures, numbered from Basic at 0 to FixedPrice at 7.
 */
namespace SyreRa.Core.Entities.Enums;

public enum ProjectFinancialStructure
{
    Basic,
    Quote,
    PriceIsFromBudget,
    SimpleMargin,
    SimpleBudget,
    BudgetBased,
    Preconstruction,
    FixedPrice
}
