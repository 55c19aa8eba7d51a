/*
 * Holds three counts for one project id: approvals, overdue items and updates.
 */
namespace SyreRa.Core.Entities.Responses.Projects;

public class ProjectStatusInfo
{
    public int ProjectId { get; set; }

    public int TotalApprovalsCount { get; set; }

    public int TotalOverdueCount { get; set; }

    public int TotalUpdateCount { get; set; }
}
