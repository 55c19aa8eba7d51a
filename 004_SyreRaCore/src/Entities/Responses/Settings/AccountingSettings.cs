namespace SyreRa.Core.Entities.Responses.Settings;

public class AccountingSettings
{
    public string CostTypesList { get; set; }

    public string AccountingCodeList { get; set; }

    public string VarianceCodeList { get; set; }

    public string ContractorUnitOfMeasureList { get; set; }
}
