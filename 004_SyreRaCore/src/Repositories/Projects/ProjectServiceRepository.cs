/*
 * Reads project lists and per-project pages through BaseServiceRepository.RetrieveDocument, always
 * by way of the private Retrieve, which calls the project service and turns the result into JSON
 * text. The three list methods share one list document picked by user type and differ only by key;
 * the per-project methods each use a document id built from the project id with a fixed key.
 * Callers choose shouldFetchFromService and shouldReturnLocalDataFirst, which pass through
 * unchanged with defaults true and false.
 */
using Newtonsoft.Json;
using SyreRa.Core.Entities.Constants.Repository;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.Projects;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Authorization;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.Overview;

namespace SyreRa.Core.Repositories.Projects;

/// <summary>
/// Serves project lists and a project's pages from the local document store and refreshes them
/// from the project service, as TimeClockRepository does for time clock data.
/// </summary>
public class ProjectServiceRepository : BaseServiceRepository, IProjectServiceRepository
{
    private readonly IProjectClientService _projectClientService;
    private readonly IDataStorageServices _dataStorageServices;
    private readonly IUserDataHelper _userDataHelper;

    /// <summary>
    /// Keeps the three dependencies; the user data helper is consulted on every list call, not
    /// here.
    /// </summary>
    public ProjectServiceRepository(IProjectClientService projectClientService, IDataStorageServices dataStorageServices, IUserDataHelper userDataHelper)
    {
        _projectClientService = projectClientService;
        _dataStorageServices = dataStorageServices;
        _userDataHelper = userDataHelper;
    }

    /// <summary>
    /// Contractors and other users keep their lists in separate documents (pl_001, pl_002).
    /// </summary>
    private string ProjectListDocumentId => _userDataHelper.GetUserData()?.CurrentUserType == UserType.Contractor
        ? ProjectServiceRepoConstants.ContractorProjectListDocumentId
        : ProjectServiceRepoConstants.NonContractorProjectListDocumentId;

    /// <summary>
    /// The list document id is worked out anew on every call: a contractor gets the contractor
    /// document, anyone else, or null user data, the other one. The key joins the status names with
    /// underscores; a null or empty list gives ProjectsWithContractor_ and the null list still goes
    /// to the service.
    /// </summary>
    public async Task<List<ProjectBasicInfo>> GetProjectsWithContractor(List<ProjectStatus> projectStatuses, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false) =>
        await Retrieve<List<ProjectBasicInfo>>(ProjectListDocumentId, $"ProjectsWithContractor_{string.Join("_", projectStatuses ?? [])}",
            async () => await _projectClientService.GetProjectsWithContractor(projectStatuses), shouldFetchFromService, shouldReturnLocalDataFirst);

    /// <summary>
    /// The key adds the group id before the statuses, so group 7 with no statuses gives
    /// ProjectsForUser_7_ and each group and status set has its own entry.
    /// </summary>
    public async Task<List<ProjectBasicInfo>> GetProjectsForUser(int groupId, List<ProjectStatus> projectStatuses, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false) =>
        await Retrieve<List<ProjectBasicInfo>>(ProjectListDocumentId, $"ProjectsForUser_{groupId}_{string.Join("_", projectStatuses ?? [])}",
            async () => await _projectClientService.GetProjectsForUser(groupId, projectStatuses), shouldFetchFromService, shouldReturnLocalDataFirst);

    /// <summary>
    /// The key is fixed, so every projectIds list reads and writes the same entry of the list
    /// document.
    /// </summary>
    public async Task<List<ProjectStatusInfo>> GetProjectsForUserTotalsCount(List<int> projectIds, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false) =>
        await Retrieve<List<ProjectStatusInfo>>(ProjectListDocumentId, "ProjectsForUserTotalsCount",
            async () => await _projectClientService.GetProjectsForUserTotalsCount(projectIds), shouldFetchFromService, shouldReturnLocalDataFirst);

    /// <summary>
    /// Each per-project method gets its document id from ProjectServiceRepoConstants with the
    /// project id, so one project's data sits apart from others under a fixed key.
    /// </summary>
    public async Task<ProjectInfo> GetProjectInfo(int projectId, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false) =>
        await Retrieve<ProjectInfo>(ProjectServiceRepoConstants.GetProjectInfoDocumentId(projectId), "ProjectInfo",
            async () => await _projectClientService.GetProjectInfo(projectId), shouldFetchFromService, shouldReturnLocalDataFirst);

    public async Task<ProjectMilestonesInfo> GetProjectMilestoneTasks(int projectId, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false) =>
        await Retrieve<ProjectMilestonesInfo>(ProjectServiceRepoConstants.GetProjectMilestonesDocumentId(projectId), "ProjectMilestones",
            async () => await _projectClientService.GetProjectMilestoneTasks(projectId), shouldFetchFromService, shouldReturnLocalDataFirst);

    /// <summary>
    /// contractorId goes only to the service; neither the document id nor the key depends on it.
    /// </summary>
    public async Task<ProjectOverview> GetProjectOverview(int projectId, int contractorId, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false) =>
        await Retrieve<ProjectOverview>(ProjectServiceRepoConstants.GetProjectOverviewDocumentId(projectId), "ProjectOverview",
            async () => await _projectClientService.GetProjectOverview(projectId, contractorId), shouldFetchFromService, shouldReturnLocalDataFirst);

    public async Task<ProjectCountInfo> GetProjectCountInfo(int projectId, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false) =>
        await Retrieve<ProjectCountInfo>(ProjectServiceRepoConstants.GetProjectStatusIndicatorCountDocumentId(projectId), "ProjectCountInfo",
            async () => await _projectClientService.GetProjectCountInfo(projectId), shouldFetchFromService, shouldReturnLocalDataFirst);

    /// <summary>
    /// Same service call as ProjectClientPermissionsRepository, which keeps the result in memory
    /// rather than in this per-project document.
    /// </summary>
    public async Task<ProjectClientPermissions> GetClientPermissionsForProjectAsync(int projectId, bool shouldFetchFromService = true, bool shouldReturnLocalDataFirst = false) =>
        await Retrieve<ProjectClientPermissions>(ProjectServiceRepoConstants.GetProjectClientPermissionsDocumentId(projectId), "ProjectClientPermissions",
            async () => await _projectClientService.GetClientPermissionsForProject(projectId), shouldFetchFromService, shouldReturnLocalDataFirst);

    /// <summary>
    /// The service result is stored as JSON; a null result gives an empty string, which the store
    /// treats as no new data.
    /// </summary>
    private async Task<T> Retrieve<T>(string documentId, string documentKey, Func<Task<T>> serviceCall, bool shouldFetchFromService, bool shouldReturnLocalDataFirst) =>
        await RetrieveDocument<T>(_dataStorageServices, documentId, documentKey, async () =>
        {
            // Awaited inside the callback, so the service is called only when RetrieveDocument
            // runs the callback.
            var result = await serviceCall();
            // Newtonsoft writes null as the text null; mapping it to an empty string hands
            // RetrieveDocument no JSON at all for a missing result.
            return result is null ? string.Empty : JsonConvert.SerializeObject(result);
        }, shouldFetchFromService, shouldReturnLocalDataFirst);
}
