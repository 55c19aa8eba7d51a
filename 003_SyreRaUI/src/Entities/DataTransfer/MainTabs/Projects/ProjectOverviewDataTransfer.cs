using SyreRa.Core.Entities.Responses.Projects;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Projects
{
    /// <summary>
    /// Sent to a project's overview: the project to show and whether the user has other projects.
    /// </summary>
    public class ProjectOverviewDataTransfer
    {
        public ProjectBasicInfo ProjectBasicInfo { get; set; }

        public bool UserHasMultipleProjects { get; set; }
    }
}
