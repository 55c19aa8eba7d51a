namespace SyreRa.Core.Entities.Responses.Projects.Overview;

public class ProjectMilestonesInfo
{
    public bool IsProgressSectionVisible { get; set; }

    public string PublishedTaskInfoList { get; set; }

    public bool IsFullProgressVisible { get; set; }
}
