using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Tasks;

public class TaskAssigneeFilterItem
{
    public int ItemId { get; set; }

    public UserType AssigneeUserType { get; set; }

    public string ItemText { get; set; }
}
