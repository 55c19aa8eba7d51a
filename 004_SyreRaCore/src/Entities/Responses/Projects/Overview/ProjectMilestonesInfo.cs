/*
 * Data for the milestone section: whether progress and full progress are visible, and the
 * published schedule tasks to show.
 */
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.Schedule;

namespace SyreRa.Core.Entities.Responses.Projects.Overview;

public class ProjectMilestonesInfo
{
    public bool IsProgressSectionVisible { get; set; }

    public bool IsFullProgressVisible { get; set; }

    public List<PublishedScheduleTaskBasicInfo> PublishedTaskInfoList { get; set; }
}
