namespace SyreRa.Core.Entities.Enums;

/// <summary>
/// Project statuses named by the stage of work they stand for; each is a ProjectStatus, so it
/// compares with a project's Status.
/// </summary>
public static class ProjectProgressStatuses
{
    public const ProjectStatus Bid = ProjectStatus.Bid;
}
