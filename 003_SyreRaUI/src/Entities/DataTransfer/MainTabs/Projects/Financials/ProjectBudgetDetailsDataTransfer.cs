using SyreRa.Core.Entities.Responses.Projects.Financials;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.Financials
{
    /// <summary>
    /// Sent to the budget details page: the budget line tapped and the contractor's per-square-unit
    /// label.
    /// </summary>
    public class ProjectBudgetDetailsDataTransfer
    {
        public AccountingCodeBudgetLineItem SelectedBudget { get; set; }

        public string ContractorPerSquareUnitText { get; set; }
    }
}
