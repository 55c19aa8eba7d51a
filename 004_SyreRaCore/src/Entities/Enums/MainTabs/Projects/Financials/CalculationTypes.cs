/*
 * Values start at 1 (Rate) and 2 (FixedAmount), so a default of 0 matches neither.
 */
namespace SyreRa.Core.Entities.Enums.MainTabs.Projects.Financials;

public enum CalculationTypes
{
    Rate = 1,
    FixedAmount = 2
}
