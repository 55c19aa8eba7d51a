using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Requests.Tasks;

public class TaskItemsRequest
{
    public int AssigneeId { get; set; }

    public UserType AssigneeUserType { get; set; }

    public TaskItemDueDateFilterType TaskItemDueDate { get; set; }
}
