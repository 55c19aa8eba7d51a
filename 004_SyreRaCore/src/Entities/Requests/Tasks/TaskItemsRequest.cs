/*
 * Request for the task items of one assignee, given by ID and user type, and filtered by due date.
 */
using SyreRa.Core.Entities.Requests;
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Requests.Tasks;

public class TaskItemsRequest : BaseRequest
{
    public int AssigneeId { get; set; }

    public UserType AssigneeUserType { get; set; }

    public TaskItemDueDateFilterType TaskItemDueDate { get; set; }
}
