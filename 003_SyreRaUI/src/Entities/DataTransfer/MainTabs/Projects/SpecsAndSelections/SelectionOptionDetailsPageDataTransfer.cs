namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.SpecsAndSelections
{
    /// <summary>
    /// Sent to a selection option's details page: the selection, the option and its number, and
    /// whether it is the declined option or an open-ended choice.
    /// </summary>
    public class SelectionOptionDetailsPageDataTransfer
    {
        public string SelectionName { get; set; }

        public int SelectionId { get; set; }

        public int SelectionOptionId { get; set; }

        public int OptionNumber { get; set; }

        public bool IsDeclinedOption { get; set; }

        public bool IsOpenEndedChoice { get; set; }
    }
}
