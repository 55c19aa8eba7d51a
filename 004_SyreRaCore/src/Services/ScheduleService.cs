/*
 * Wraps the server's Schedule endpoints for task details, published task updates, assignable
 * users, project work-day schedules and schedule task lists. Every method follows one pattern. It
 * asks _httpHelper for a base request of the right type, fills in the call's parameters and sends
 * it to ControllerName plus an action path, so each route has the form Schedule/<Action>. Methods
 * returning Task<string> use the SendRequest overloads that yield the response as text, while the
 * rest name the response type SendRequest should produce. The class keeps no state beyond the
 * injected helper.
 */
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests;
using SyreRa.Core.Entities.Requests.Projects;
using SyreRa.Core.Entities.Requests.Projects.Schedule;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.Schedule;
using SyreRa.Core.Entities.Responses.Schedule;

namespace SyreRa.Core.Services;

public class ScheduleService : ServiceBase, IScheduleService
{
	private readonly IHttpHelper _httpHelper;

	public ScheduleService(IHttpHelper httpHelper)
	{
		_httpHelper = httpHelper;
	}

	/// <summary>
	/// Replaces the ServiceBase default segment, so every route built in this class starts with
	/// Schedule/.
	/// </summary>
	protected override string ControllerName => "Schedule";


	public async Task<string> GetScheduleTaskDetails(int taskId, int projectId)
	{
		var request = _httpHelper.GetBaseRequest<ScheduleTaskDetailRequest>();
		request.TaskId = taskId;
		request.ProjectId = projectId;

		return await _httpHelper.SendRequest(request, ControllerName + "/GetScheduleTaskDetail");
	}

	public async Task<ScheduleTaskPublishOperationResult> UpdatePublishedScheduleTask(UpdateScheduleTaskItemRequest data)
	{
		// Only the five fields below are copied from data into the fresh base request, so any
		// other property the caller set on data is not sent.
		var request = _httpHelper.GetBaseRequest<UpdateScheduleTaskItemRequest>();
		request.ScheduleTask = data.ScheduleTask;
		request.ProjectId = data.ProjectId;
		request.UpdateDependentTasks = data.UpdateDependentTasks;
		request.IsPublishScheduleRequired = data.IsPublishScheduleRequired;
		request.AddTaskBelowOId = data.AddTaskBelowOId;

		return await _httpHelper.SendRequest<ScheduleTaskPublishOperationResult, UpdateScheduleTaskItemRequest>(request, ControllerName + "/UpdatePublishedScheduleTaskV2");
	}

	public async Task<List<AssignableUser>> GetAssignableUsers()
	{
		var request = _httpHelper.GetBaseRequest<BaseRequest>();

		return await _httpHelper.SendRequest<List<AssignableUser>, BaseRequest>(request, ControllerName + "/GetAssignableUsers");
	}

	/// <summary>
	/// Calls the same Schedule/GetProjectWorkDaySchedule route as GetProjectWorkDaySchedule, but
	/// returns the raw response text instead of a ProjectWorkDayScheduleResponse.
	/// </summary>
	public async Task<string> GetProjectWorkDayScheduleInString(int projectId)
	{
		var request = _httpHelper.GetBaseRequest<ProjectWorkDayScheduleRequest>();
		request.ProjectId = projectId;

		return await _httpHelper.SendRequest(request, ControllerName + "/GetProjectWorkDaySchedule");
	}

	public async Task<ProjectWorkDayScheduleResponse> GetProjectWorkDaySchedule(int projectId)
	{
		var request = _httpHelper.GetBaseRequest<ProjectWorkDayScheduleRequest>();
		request.ProjectId = projectId;

		return await _httpHelper.SendRequest<ProjectWorkDayScheduleResponse, ProjectWorkDayScheduleRequest>(request, ControllerName + "/GetProjectWorkDaySchedule");
	}

	public async Task<string> GetLastPublishedTaskInfo(int projectId)
	{
		var request = _httpHelper.GetBaseRequest<ProjectOverviewRequest>();
		request.ProjectId = projectId;

		return await _httpHelper.SendRequest(request, ControllerName + "/GetLastPublishedTaskInfo");
	}

	public async Task<ScheduleTaskItemsListResponse> GetAllScheduleTaskItemsIncludingMileStones(int projectId)
	{
		var request = _httpHelper.GetBaseRequest<PublishedScheduleTaskBasicInfoListRequest>();
		request.ProjectId = projectId;

		return await _httpHelper.SendRequest<ScheduleTaskItemsListResponse, PublishedScheduleTaskBasicInfoListRequest>(
			request, ControllerName + "/GetAllScheduleTaskItemsIncludingMileStones");
	}

	/// <summary>
	/// The sequence number travels with the project id. The reply comes back as text through the
	/// single-type-argument SendRequest overload.
	/// </summary>
	public async Task<string> GetClosestScheduleTask(int projectId, int sequenceNumber)
	{
		var request = _httpHelper.GetBaseRequest<ClosestScheduleTaskRequest>();
		request.ProjectId = projectId;
		request.SequenceNumber = sequenceNumber;

		return await _httpHelper.SendRequest<ClosestScheduleTaskRequest>(request, ControllerName + "/GetClosestScheduleTask");
	}
}
