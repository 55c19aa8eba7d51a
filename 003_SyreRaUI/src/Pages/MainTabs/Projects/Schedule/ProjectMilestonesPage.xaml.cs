using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule;

namespace SyreRa.UI.Pages.MainTabs.Projects.Schedule;

/// <summary>
/// The project's milestones with their finish dates and progress.
/// </summary>
public partial class ProjectMilestonesPage : BaseAppPage<IProjectMilestonesPageViewModel>
{
    public ProjectMilestonesPage()
    {
        InitializeComponent();
    }
}
