using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests;
using SyreRa.Core.Entities.Requests.Projects;
using SyreRa.Core.Entities.Responses.Projects;

namespace SyreRa.Core.Services;

/// <summary>
/// Handles Contractor list operations
/// </summary>
/// <param name="httpHelper"></param>
public class ContractorListService(IHttpHelper httpHelper) : ServiceBase, IContractorListService
{
    private readonly IHttpHelper _httpHelper = httpHelper;

    /// <summary>
    /// Every route in this class starts with this controller name, followed by the method name.
    /// </summary>
    protected override string ControllerName => "CoConMobileApp";

    /// <summary>
    /// Gets the Contractor List for Assignable Users
    /// </summary>
    /// <returns></returns>
    public async Task<List<AssignableUser>> GetAssignableUsers()
    {
        // No field is added beyond the base request, so the result depends only on what
        // GetBaseRequest fills in.
        var request = _httpHelper.GetBaseRequest<BaseRequest>();

        return await _httpHelper.SendRequest<List<AssignableUser>, BaseRequest>(request, $"{ControllerName}/{nameof(GetAssignableUsers)}");
    }

    /// <summary>
    /// Gets the assignable users with whom a project is shared.
    /// </summary>
    /// <param name="projectId">The project identifier.</param>
    /// <returns>A list of assignable users who have access to the specified project.</returns>
    public async Task<List<AssignableUser>> GetProjectContractorAndClientAssignableUsers(int projectId)
    {
        var request = _httpHelper.GetBaseRequest<ProjectBaseRequest>();
        // Only the project id is added; the result is the users that project is shared with.
        request.ProjectId = projectId;

        return await _httpHelper.SendRequest<List<AssignableUser>, ProjectBaseRequest>(request, $"{ControllerName}/{nameof(GetProjectContractorAndClientAssignableUsers)}");
    }

    /// <summary>
    /// Gets the assignable users with whom a project is shared.
    /// </summary>
    /// <param name="projectId">The project identifier.</param>
    /// <param name="userRolesToFilter">Only return assignable users with the specified roles</param>
    /// <returns>A list of assignable users who have access to the specified project.</returns>
    public async Task<List<AssignableUser>> GetAssignableContractorUsersWithRolesForProject(int projectId, List<UserRole> userRolesToFilter)
    {
        var request = _httpHelper.GetBaseRequest<ProjectContractorAndClientAssignableUsersRequest>();
        request.ProjectId = projectId;
        // The role list is sent as given; it is not checked for null or emptiness here.
        request.UserRolesToFilter = userRolesToFilter;

        return await _httpHelper.SendRequest<List<AssignableUser>, ProjectContractorAndClientAssignableUsersRequest>(request, $"{ControllerName}/{nameof(GetAssignableContractorUsersWithRolesForProject)}");
    }

    /// <summary>
    /// Gets the Trade Partner User List for Assignable Trade Partners
    /// </summary>
    /// <returns></returns>
    public async Task<List<AssignableUser>> GetAssignableTradePartnerUsers()
    {
        // Same request shape as GetAssignableUsers; only the route differs.
        var request = _httpHelper.GetBaseRequest<BaseRequest>();

        return await _httpHelper.SendRequest<List<AssignableUser>, BaseRequest>(request, $"{ControllerName}/{nameof(GetAssignableTradePartnerUsers)}");
    }

}
