/*
 * Client permission flag saying whether the schedule calendar is shown to clients.
 */
namespace SyreRa.Core.Entities.Responses.Authorization;

public class ProjectClientPermissions
{
    public bool IsScheduleCalendarVisibleToClients { get; set; }
}
