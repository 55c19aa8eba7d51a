/*
 * Project financial summary covering base price, selections, change orders, payments, adjustments,
 * invoiced amount, cost to complete and amount due, each with its label text where one is given,
 * plus the budget line lists and display settings.
 */
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Projects.Financials;

public class ProjectFinancialsSummaryBudgetData
{
    public bool IsBudgetVisibleToClients { get; set; }

    public bool UsesCostCodes { get; set; }

    public string UserCurrencySymbol { get; set; }

    public ProjectFinancialStructure FinancialStructure { get; set; }

    public bool IsBudgetIncludesTBDSelection { get; set; }

    public decimal BasePrice { get; set; }

    public string BasePriceLabelText { get; set; }

    public decimal SelectionsTotal { get; set; }

    public decimal ChangeOrdersTotal { get; set; }

    public string ChangeOrderLabelText { get; set; }

    /// <summary>
    /// TotalPrice, AmountDue and the other totals are stored as they are given; nothing in this
    /// class adds up their parts.
    /// </summary>
    public decimal TotalPrice { get; set; }

    public string TotalPriceLabelText { get; set; }

    public decimal TotalPayments { get; set; }

    public decimal BudgetAdjustmentsTotal { get; set; }

    public bool HasInvoicesEnabled { get; set; }

    public bool HasInvoicesContributingToFinancials { get; set; }

    public string InvoicedAmountLabelText { get; set; }

    public decimal InvoicedAmount { get; set; }

    public decimal CostToComplete { get; set; }

    public string CostToCompleteLabel { get; set; }

    public string AmountDueLabelText { get; set; }

    public decimal AmountDue { get; set; }

    public List<AccountingCodeBudgetLineItem> AccountingCodeBudgetLineList { get; set; }

    public string ContractorPerSquareUnitText { get; set; }

    /// <summary>
    /// The totals rows use the same AccountingCodeBudgetLineItem type as the per-code lines.
    /// </summary>
    public List<AccountingCodeBudgetLineItem> TotalsLineList { get; set; }
}
