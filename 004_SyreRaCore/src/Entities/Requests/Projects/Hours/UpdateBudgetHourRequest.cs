/*
 * Request carrying one project's edited budget hour details, on top of the project fields it
 * inherits from ProjectBaseRequest.
 */
using SyreRa.Core.Entities.Requests.Projects;
using SyreRa.Core.Entities.Responses.Projects.Hours;

namespace SyreRa.Core.Entities.Requests.Projects.Hours;

public class UpdateBudgetHourRequest : ProjectBaseRequest
{
    public BudgetHourDetails BudgetHour { get; set; }

}
