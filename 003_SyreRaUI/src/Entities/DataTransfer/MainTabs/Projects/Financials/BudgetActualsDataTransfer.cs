namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.Financials
{
    /// <summary>
    /// Sent to the budget actuals page: the project and the accounting code whose actuals it
    /// lists, with the code's display name for the title.
    /// </summary>
    public class BudgetActualsDataTransfer
    {
        public int ProjectId { get; set; }

        public int AccountingCodeId { get; set; }

        public string AccountingCodeDisplayName { get; set; }
    }
}
