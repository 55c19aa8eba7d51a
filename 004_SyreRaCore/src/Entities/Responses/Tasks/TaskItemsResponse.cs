/*
 * Returns task rows with the contractor's date format for showing them.
 */
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Tasks;

public class TaskItemsResponse
{
    public DateFormat ContractorDateFormat { get; set; }

    public List<TaskItem> TaskItemsList { get; set; }
}
