/*
 * Contract for a page that shows a project's milestones as an observable list of display models.
 */
using SyreRa.UI.Entities.DisplayModels.Projects;
using MvvmHelpers;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule
{
    public interface IProjectMilestonesPageViewModel : INavigatingViewModel
    {
        ObservableRangeCollection<ProjectMilestoneDisplayModel> ProjectMileStones { get; set; }
    }
}
