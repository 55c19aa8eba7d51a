using SyreRa.Core.Entities.Enums.MainTabs.Projects.SpecsAndSelections;
using SyreRa.Core.Entities.Requests.Projects.SpecsAndSelections;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.SpecsAndSelections
{
    /// <summary>
    /// Passed between the selection page and the cost line page, both ways: whether the line is
    /// new or in edit (or deleted, on the way back), and the line itself.
    /// </summary>
    public class AddEditSpecAndSelectionCostLineDataTransfer
    {
        public SpecAndSelectionLineItemState LineItemState { get; set; }

        public SpecAndSelectionCostLine CostLineToSave { get; set; }
    }
}
