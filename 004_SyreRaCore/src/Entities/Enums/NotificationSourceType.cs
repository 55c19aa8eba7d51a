/*
 * Notification sources; ProjectGroup is 0 and the default, and None is 1.
 */
namespace SyreRa.Core.Entities.Enums;

public enum NotificationSourceType
{
    ProjectGroup,
    None,
    AllUserProjects
}
