namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.SpecsAndSelections
{
    /// <summary>
    /// Sent to a selection's details page: the selection and its name.
    /// </summary>
    public class SpecAndSelectionDetailsPageDataTransfer
    {
        public int SelectionId { get; set; }

        public string SelectionName { get; set; }
    }
}
