/*
 * Request with no fields beyond those of BaseRequest, used to ask for the task assignee filter
 * items.
 */
using SyreRa.Core.Entities.Requests;

namespace SyreRa.Core.Entities.Requests.Tasks;

public class TaskAssigneeFilterItemsRequest : BaseRequest
{
}
