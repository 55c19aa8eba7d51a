using SyreRa.Core.Entities.Responses.Projects;

namespace SyreRa.Core.Entities.Enums;

public enum NotificationSourceType
{
    ProjectGroup,
    None,
    AllUserProjects
}
