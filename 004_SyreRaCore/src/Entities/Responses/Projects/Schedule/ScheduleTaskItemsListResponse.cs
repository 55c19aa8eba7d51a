/*
 * Returns the schedule's task rows with whether the schedule is a draft.
 */
namespace SyreRa.Core.Entities.Responses.Projects.Schedule;

public class ScheduleTaskItemsListResponse
{
    public bool IsScheduleInDraftMode { get; set; }

    public List<ScheduleTaskItem> ScheduleTaskItemsList { get; set; }
}
