/*
 * Describes one task row across projects: item id and name, project id and name, state, ItemType,
 * start and finish dates, percent complete and days since creation.
 */
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Tasks;

public class TaskItem
{
    public int ItemId { get; set; }

    public string ItemName { get; set; }

    public string ProjectName { get; set; }

    public TaskItemState TaskItemStateType { get; set; }

    public ItemType TaskItemType { get; set; }

    public int ProjectId { get; set; }

    public DateTime FinishDate { get; set; }

    public int ElapsedDaysFromTaskCreatedDay { get; set; }

    public int PercentComplete { get; set; }

    public DateTime StartDate { get; set; }
}
