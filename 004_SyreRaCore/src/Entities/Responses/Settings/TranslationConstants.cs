/*
 * nameof makes each value equal its own name, so Accounting_Code holds "Accounting_Code".
 */
namespace SyreRa.Core.Entities.Responses.Settings;

public static class TranslationConstants
{
    public const string Accounting_Code = nameof(Accounting_Code);

    public const string Variance_Code = nameof(Variance_Code);
}
