/*
 * One actual cost transaction, with its date, cost type name, accounting document number, vendor
 * name and amount.
 */
namespace SyreRa.Core.Entities.Responses.Projects.Financials;

public class BudgetActual
{
    public DateTime TransactionDate { get; set; }

    public string CostTypeDisplayName { get; set; }

    public int AccountingSystemDocumentNumber { get; set; }

    public string AccountingSystemVendorName { get; set; }

    public decimal Amount { get; set; }
}
