/*
 * Sends budgeted-hours calls for a project to the server. One call reads budget against actual
 * hours, and the other saves a single budget hour entry. Each builds a base request from the HTTP
 * helper, fills in the project fields, and sends it to the controller name plus an action path.
 */
using SyreRa.Core.Entities.Requests.Projects;
using SyreRa.Core.Entities.Requests.Projects.Hours;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Projects.Hours;

namespace SyreRa.Core.Services;

public class BudgetedHoursService : ServiceBase, IBudgetedHoursService
{
	private readonly IHttpHelper _httpHelper;

	public BudgetedHoursService(IHttpHelper httpHelper)
	{
		_httpHelper = httpHelper;
	}

	/// <summary>
	/// Overrides the base controller name, so both routes resolve to BudgetedHours/ followed by the
	/// action name.
	/// </summary>
	protected override string ControllerName => "BudgetedHours";

	public async Task<BudgetHoursToActualsResponse> GetBudgetHoursToActualsAsync(int projectId)
	{
		var request = _httpHelper.GetBaseRequest<ProjectBaseRequest>();
		request.ProjectId = projectId;

		return await _httpHelper.SendRequest<BudgetHoursToActualsResponse, ProjectBaseRequest>(request, ControllerName + "/GetBudgetHoursToActuals", true);
	}

	public async Task<OperationResult> UpdateBudgetHourAsync(BudgetHourDetails budgetHour, int projectId)
	{
		var request = _httpHelper.GetBaseRequest<UpdateBudgetHourRequest>();
		request.BudgetHour = budgetHour;
		request.ProjectId = projectId;

		return await _httpHelper.SendRequest<OperationResult, UpdateBudgetHourRequest>(request, ControllerName + "/UpdateBudgetHour", true);
	}
}
