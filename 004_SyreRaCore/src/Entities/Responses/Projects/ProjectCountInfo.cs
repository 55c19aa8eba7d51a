namespace SyreRa.Core.Entities.Responses.Projects;

/// <summary>
/// The counts of open and late items that a project's menu shows.
/// </summary>
public class ProjectCountInfo
{
    public int ChangeOrdersAwaitingApprovalCount { get; set; }
    public int QuestionOverdueCount { get; set; }
    public int ScheduleOverdueCount { get; set; }
    public int SelectionOverdueCount { get; set; }
    public int SelectionUpComingCount { get; set; }
    public int ToDoOverdueCount { get; set; }
    public int ToDoUpcomingCount { get; set; }
    public int WarrantyNeedsVerificationCount { get; set; }
    public int WarrantyOverdueCount { get; set; }
    public int WarrantyUpcomingCount { get; set; }
}
