/*
 * Every call starts from the HTTP helper's base request, sets project, group, status or type
 * fields, and posts to Project/ plus an action name, returning the helper's result typed per
 * endpoint. Calls that need only a project id go through SendProjectRequest. The event history
 * call uses the literal action name GetProjectFeatureEventHistoryList, which drops the Async
 * suffix of its method. GetProjectOverview is the only call that sets the contractor id itself.
 */
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests;
using SyreRa.Core.Entities.Requests.Projects;
using SyreRa.Core.Entities.Responses.Authorization;
using SyreRa.Core.Entities.Responses.Events;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.Overview;
using SyreRa.Core.Entities.Responses.Projects.Shared;

namespace SyreRa.Core.Services;

/// <summary>
/// Project endpoints for the signed-in user: project lists, groups, a project's pages and events.
/// Every route is the controller name plus the method name.
/// </summary>
public class ProjectClientService(IHttpHelper httpHelper) : ServiceBase, IProjectClientService
{
    private readonly IHttpHelper _httpHelper = httpHelper;

    protected override string ControllerName => "Project";

    public async Task<List<ProjectGroup>> GetProjectGroups()
    {
        // Sends the base request alone, with no filter fields.
        var request = _httpHelper.GetBaseRequest<BaseRequest>();
        return await _httpHelper.SendRequest<List<ProjectGroup>, BaseRequest>(request, $"{ControllerName}/{nameof(GetProjectGroups)}");
    }

    /// <summary>
    /// groupId 0 asks for the projects of every group.
    /// </summary>
    public async Task<List<ProjectBasicInfo>> GetProjectsForUser(int groupId, List<ProjectStatus> projectStatuses)
    {
        // The same ProjectListRequest shape serves GetProjectsWithContractor and
        // GetLatestConversationItems; here both the group id and the statuses are set.
        var request = _httpHelper.GetBaseRequest<ProjectListRequest>();
        request.GroupId = groupId;
        request.ProjectStatuses = projectStatuses;
        return await _httpHelper.SendRequest<List<ProjectBasicInfo>, ProjectListRequest>(request, $"{ControllerName}/{nameof(GetProjectsForUser)}");
    }

    public async Task<List<ProjectBasicInfo>> GetProjectsWithContractor(List<ProjectStatus> projectStatuses)
    {
        // GroupId is not set here, and only the status list is added to the base request.
        var request = _httpHelper.GetBaseRequest<ProjectListRequest>();
        request.ProjectStatuses = projectStatuses;
        return await _httpHelper.SendRequest<List<ProjectBasicInfo>, ProjectListRequest>(request, $"{ControllerName}/{nameof(GetProjectsWithContractor)}");
    }

    public async Task<List<ProjectStatusInfo>> GetProjectsForUserTotalsCount(List<int> projectIds)
    {
        // Takes many project ids in one request and returns one ProjectStatusInfo list for them,
        // instead of making a call per project.
        var request = _httpHelper.GetBaseRequest<ProjectIdListRequest>();
        request.ProjectIds = projectIds;
        return await _httpHelper.SendRequest<List<ProjectStatusInfo>, ProjectIdListRequest>(request, $"{ControllerName}/{nameof(GetProjectsForUserTotalsCount)}");
    }

    public async Task<List<ProjectAndLatestConversations>> GetLatestConversationItems(int groupId, List<ProjectStatus> projectStatuses)
    {
        // Uses the same group id and status fields as GetProjectsForUser but posts to
        // GetLatestConversationItems and returns ProjectAndLatestConversations items.
        var request = _httpHelper.GetBaseRequest<ProjectListRequest>();
        request.GroupId = groupId;
        request.ProjectStatuses = projectStatuses;
        return await _httpHelper.SendRequest<List<ProjectAndLatestConversations>, ProjectListRequest>(request, $"{ControllerName}/{nameof(GetLatestConversationItems)}");
    }

    /// <summary>
    /// The item type list is sent as given, whether empty or not.
    /// </summary>
    public async Task<List<ProjectEntity>> GetEntitiesInfoForProject(int projectId, List<ItemType> itemTypes)
    {
        var request = _httpHelper.GetBaseRequest<ProjectEntitiesRequest>();
        request.ProjectId = projectId;
        request.ItemTypes = itemTypes;
        return await _httpHelper.SendRequest<List<ProjectEntity>, ProjectEntitiesRequest>(request, $"{ControllerName}/{nameof(GetEntitiesInfoForProject)}");
    }

    public async Task<List<EventHistoryItem>> GetProjectFeatureEventHistoryListAsync(int associationId, EventAssociationType associationType)
    {
        var request = _httpHelper.GetBaseRequest<EventHistoryRequest>();
        request.AssociationId = associationId;
        request.AssociationType = associationType;
        // The route is the literal GetProjectFeatureEventHistoryList, so renaming this method does
        // not move it.
        return await _httpHelper.SendRequest<List<EventHistoryItem>, EventHistoryRequest>(request, $"{ControllerName}/GetProjectFeatureEventHistoryList");
    }

    /// <summary>
    /// Uses SendProjectRequest, so the route is Project/GetProjectInfo and only the project id is
    /// set.
    /// </summary>
    public async Task<ProjectInfo> GetProjectInfo(int projectId) =>
        await SendProjectRequest<ProjectInfo>(projectId, nameof(GetProjectInfo));

    public async Task<ProjectMilestonesInfo> GetProjectMilestoneTasks(int projectId) =>
        await SendProjectRequest<ProjectMilestonesInfo>(projectId, nameof(GetProjectMilestoneTasks));

    /// <summary>
    /// The contractor id goes with the request, because a client's project may belong to another
    /// contractor than the signed-in one.
    /// </summary>
    public async Task<ProjectOverview> GetProjectOverview(int projectId, int contractorId)
    {
        // Built directly rather than through SendProjectRequest, because that helper cannot set a
        // contractor id.
        var request = _httpHelper.GetBaseRequest<ProjectBaseRequest>();
        request.ProjectId = projectId;
        // Overwrites the contractor id the base request was given, so the passed id is the one
        // sent.
        request.ContractorId = contractorId;
        return await _httpHelper.SendRequest<ProjectOverview, ProjectBaseRequest>(request, $"{ControllerName}/{nameof(GetProjectOverview)}");
    }

    public async Task<ProjectCountInfo> GetProjectCountInfo(int projectId) =>
        await SendProjectRequest<ProjectCountInfo>(projectId, nameof(GetProjectCountInfo));

    public async Task<ProjectClientPermissions> GetClientPermissionsForProject(int projectId) =>
        await SendProjectRequest<ProjectClientPermissions>(projectId, nameof(GetClientPermissionsForProject));

    /// <summary>
    /// The media association type is sent alongside the project id to pick which upload settings
    /// are asked for.
    /// </summary>
    public async Task<MediaSupportedExtensionResponse> GetUserMediaUploadSettingsForProject(int projectId, MediaAssociationType mediaAssociationType)
    {
        var request = _httpHelper.GetBaseRequest<MediaUploadSettingsRequest>();
        request.ProjectId = projectId;
        request.MediaAssociationType = mediaAssociationType;
        return await _httpHelper.SendRequest<MediaSupportedExtensionResponse, MediaUploadSettingsRequest>(request, $"{ControllerName}/{nameof(GetUserMediaUploadSettingsForProject)}");
    }

    /// <summary>
    /// Shared by the single-id lookups. For example, project 12 with action GetProjectCountInfo
    /// posts project id 12 to Project/GetProjectCountInfo and returns the result as T.
    /// </summary>
    private async Task<T> SendProjectRequest<T>(int projectId, string action)
    {
        var request = _httpHelper.GetBaseRequest<ProjectBaseRequest>();
        request.ProjectId = projectId;
        return await _httpHelper.SendRequest<T, ProjectBaseRequest>(request, $"{ControllerName}/{action}");
    }
}
