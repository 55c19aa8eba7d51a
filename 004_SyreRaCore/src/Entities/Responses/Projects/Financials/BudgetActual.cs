namespace SyreRa.Core.Entities.Responses.Projects.Financials;

public class BudgetActual
{
    public bool TransactionDate { get; set; }

    public string CostTypeDisplayName { get; set; }

    public int AccountingSystemDocumentNumber { get; set; }

    public string AccountingSystemVendorName { get; set; }

    public decimal Amount { get; set; }
}
