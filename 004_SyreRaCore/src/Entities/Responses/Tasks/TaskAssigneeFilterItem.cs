using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses;

namespace SyreRa.Core.Entities.Responses.Tasks;

/// <summary>
/// A person the task list can be filtered by, with the kind of user they are.
/// </summary>
public class TaskAssigneeFilterItem : GenericListItem
{
    public UserType AssigneeUserType { get; set; }
}
