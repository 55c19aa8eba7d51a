namespace SyreRa.Core.Entities.Enums;

public enum AccountingSettingsType
{
    AccountingCode,
    VarianceCode,
    CostCodes,
    VarianceCodes,
    AccountCode
}
