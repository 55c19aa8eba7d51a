using SyreRa.Core.Entities.Responses.Projects.Hours;

namespace SyreRa.Core.Entities.Requests.Projects.Hours;

public class UpdateBudgetHourRequest
{
    public BudgetHourDetails BudgetHour { get; set; }

    public int ProjectId { get; set; }
}
