namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.SpecsAndSelections
{
    /// <summary>
    /// Sent to the selections web view: the project, and whether it opens one selection's details
    /// (SelectionId) rather than the list.
    /// </summary>
    public class SelectionsWebViewPageDataTransfer
    {
        public int ProjectId { get; set; }

        public bool IsLoadingForSelectionDetail { get; set; }

        public int SelectionId { get; set; }
    }
}
