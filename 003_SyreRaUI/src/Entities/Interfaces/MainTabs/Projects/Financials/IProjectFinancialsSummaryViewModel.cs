/*
 * Contract for a project's financial summary. It holds decimal totals for base price, change
 * orders, selections, budget adjustments, invoices, payments and remaining balance, each paired
 * with label text or a visibility flag, plus commands to open change orders or selections.
 */
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Financials
{
    public interface IProjectFinancialsSummaryViewModel : INavigatingViewModel
    {
        decimal AmountDue { get; set; }
        string AmountDueLabelText { get; set; }
        decimal BasePrice { get; set; }
        string BasePriceLabelText { get; set; }
        decimal BudgetAdjustmentsTotal { get; set; }
        string ChangeOrderLabelText { get; set; }
        decimal ChangeOrdersTotal { get; set; }
        bool IsBudgetAdjustmentsLabelVisible { get; set; }
        bool IsInvoiceDataVisible { get; set; }
        /// <summary>
        /// Cost to complete has two separate settable flags, one for the feature and one for
        /// display, and implementers set each of them.
        /// </summary>
        bool IsCostToCompleteFeatureEnabled { get; set; }
        bool ShowCostToComplete { get; set; }
        decimal InvoicedAmount { get; set; }
        string InvoicedAmountLabelText { get; set; }
        bool IsChangeOrdersLabelVisible { get; set; }
        bool IsSelectionsLabelVisible { get; set; }
        ICommand NavigateToChangeOrders { get; }
        ICommand NavigateToSelections { get; }
        decimal SelectionsTotal { get; set; }
        decimal TotalPayments { get; set; }
        decimal TotalPrice { get; set; }
        string TotalPriceLabelText { get; set; }
        string UserCurrencySymbol { get; set; }
        decimal RemainingBalance { get; set; }
    }
}
