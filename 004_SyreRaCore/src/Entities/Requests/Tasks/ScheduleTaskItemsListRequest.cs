using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Requests.Tasks;

public class ScheduleTaskItemsListRequest
{
    public int ProjectId { get; set; }

    public TaskItemDueDateFilterType WorkItemDateFilterType { get; set; }
}
