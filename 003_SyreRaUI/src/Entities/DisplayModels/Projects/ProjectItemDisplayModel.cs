using MvvmHelpers;

namespace SyreRa.UI.Entities.DisplayModels.Projects
{
    /// <summary>
    /// A project row in the projects list: its name, address and picture, its counts of pending
    /// approvals, overdue items and updates, and whether it is the blank placeholder row.
    /// </summary>
    public class ProjectItemDisplayModel : ObservableObject
    {
        public int ProjectId { get; set; }

        public string ProjectName { get; set; }

        public string AddressLine1 { get; set; }

        public string ImageUrl { get; set; }

        public int TotalApprovalsCount { get; set; }

        public int TotalOverdueCount { get; set; }

        public int TotalUpdateCount { get; set; }

        public bool IsBlankPlaceholder { get; set; }
    }
}
