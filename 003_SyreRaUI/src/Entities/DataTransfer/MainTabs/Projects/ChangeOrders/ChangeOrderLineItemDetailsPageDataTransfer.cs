using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Projects.ChangeOrders;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.ChangeOrders
{
    /// <summary>
    /// Sent to the line item details page: the line item to show and the project's financial
    /// structure, which decides how its amounts are labelled.
    /// </summary>
    public class ChangeOrderLineItemDetailsPageDataTransfer
    {
        public ChangeOrderLineItem LineItemDetailToShow { get; set; }

        public ProjectFinancialStructure ProjectFinancialStructure { get; set; }
    }
}
