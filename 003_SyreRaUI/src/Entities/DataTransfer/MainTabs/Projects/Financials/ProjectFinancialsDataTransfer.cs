using SyreRa.Core.Entities.Responses.Projects.Financials;
using SyreRa.UI.Entities.Enums;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.Financials
{
    /// <summary>
    /// One load of a project's financials, sent from the landing page to its tabs: what kind of
    /// load it was, how it ended, the data, or the exception it failed with.
    /// </summary>
    public class ProjectFinancialsDataTransfer
    {
        public LoadDataRequest RequestType { get; set; }

        public LoadDataResponse ResponseType { get; set; }

        public ProjectFinancialsSummaryBudgetData FinancialData { get; set; }

        public Exception Exception { get; set; }
    }
}
