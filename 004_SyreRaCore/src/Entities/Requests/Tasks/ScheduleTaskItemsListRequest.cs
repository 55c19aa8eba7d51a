/*
 * Project request for schedule task items, filtered by a due-date filter type.
 */
using SyreRa.Core.Entities.Requests.Projects;
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Requests.Tasks;

public class ScheduleTaskItemsListRequest : ProjectBaseRequest
{
    public TaskItemDueDateFilterType WorkItemDateFilterType { get; set; }
}
