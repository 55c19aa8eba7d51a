namespace SyreRa.Core.Entities.Enums;

public enum CalculationTypes
{
    FixedAmount
}
