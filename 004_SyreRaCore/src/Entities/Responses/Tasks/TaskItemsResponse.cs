using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Tasks;

public class TaskItemsResponse
{
    public string TaskItemsList { get; set; }

    public DateFormat ContractorDateFormat { get; set; }
}
