namespace SyreRa.Core.Entities.Requests.Tasks;

public class TaskAssigneeFilterItemsRequest
{
}
