/*
 * Holds one row of a task list, carried inside ScheduleTaskItemsListResponse, with its state as
 * TaskItemState and both dates as DateTime.
 */
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Projects.Schedule;

public class ScheduleTaskItem
{
    public int Id { get; set; }

    public int SequenceNumber { get; set; }

    public DateTime FinishDate { get; set; }

    public TaskItemState TaskState { get; set; }

    public int PercentComplete { get; set; }

    public int WorkDays { get; set; }

    public string Name { get; set; }

    public DateTime StartDate { get; set; }
}
