/*
 * Extends the three-row list item with a task's sequence, state, finish date, user type and
 * status. FinishDateWithDisplayStatus builds a new tuple on each read, so one binding receives the
 * date and status together.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.UI.Entities.DisplayModels.Defaults;

namespace SyreRa.UI.Entities.DisplayModels.Projects.NewScheduleTasks;

public class NewScheduleTaskItemDisplayModel : DefaultThreeRowDisplayModel
{
    public int SequenceNumber { get; set; }
    public TaskItemState TaskItemState { get; set; }
    public DateTime FinishDate { get; set; }
    public UserType UserType { get; set; }
    public TaskItemDisplayStatus TaskItemDisplayStatus { get; set; }
    public string StatusName { get; set; }
    
    public Tuple<DateTime, TaskItemDisplayStatus> FinishDateWithDisplayStatus 
        => new(FinishDate, TaskItemDisplayStatus);
}
