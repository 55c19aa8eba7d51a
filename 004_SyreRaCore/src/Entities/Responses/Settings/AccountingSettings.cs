/*
 * Returns the contractor's accounting lists, cost types, accounting codes, variance codes and
 * units of measure, each as GenericListItem entries.
 */
using SyreRa.Core.Entities.Responses;

namespace SyreRa.Core.Entities.Responses.Settings;

public class AccountingSettings
{
    public List<GenericListItem> CostTypesList { get; set; }

    public List<GenericListItem> AccountingCodeList { get; set; }

    public List<GenericListItem> VarianceCodeList { get; set; }

    public List<GenericListItem> ContractorUnitOfMeasureList { get; set; }
}
