namespace SyreRa.Core.Entities.Enums;

/// <summary>
/// The list the accounting settings page shows. Callers name the same two lists differently
/// (cost codes and account codes are the accounting codes), so those names share their values.
/// </summary>
public enum AccountingSettingsType
{
    AccountingCode,
    VarianceCode,
    CostCodes = AccountingCode,
    VarianceCodes = VarianceCode,
    AccountCode = AccountingCode
}
