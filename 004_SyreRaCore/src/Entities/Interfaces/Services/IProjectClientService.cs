/*
 * Service-side project reads for the user: groups, per-user and contractor project lists, latest
 * conversations, entity info, event history, project info, milestones, overview, counts, client
 * permissions and media upload settings.
 */
using SyreRa.Core.Entities.Responses.Projects.Shared;
using SyreRa.Core.Entities.Responses.Projects.Overview;
using SyreRa.Core.Entities.Responses.Authorization;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Events;
using SyreRa.Core.Entities.Responses.Projects;

namespace SyreRa.Core.Entities.Interfaces.Services;

/// <summary>Project lists, groups and events for the signed-in user.</summary>
public interface IProjectClientService
{
    Task<List<ProjectGroup>> GetProjectGroups();
    /// <summary>
    /// Same inputs as IProjectServiceRepository.GetProjectsForUser without its two fetch flags.
    /// </summary>
    Task<List<ProjectBasicInfo>> GetProjectsForUser(int groupId, List<ProjectStatus> projectStatuses);
    Task<List<ProjectAndLatestConversations>> GetLatestConversationItems(int groupId, List<ProjectStatus> projectStatuses);
    /// <summary>
    /// Takes the item types of interest alongside the project id.
    /// </summary>
    Task<List<ProjectEntity>> GetEntitiesInfoForProject(int projectId, List<ItemType> itemTypes);
    /// <summary>
    /// Keyed by an association id and EventAssociationType rather than a project id.
    /// </summary>
    Task<List<EventHistoryItem>> GetProjectFeatureEventHistoryListAsync(int associationId, EventAssociationType associationType);
    Task<List<ProjectBasicInfo>> GetProjectsWithContractor(List<ProjectStatus> projectStatuses);
    Task<List<ProjectStatusInfo>> GetProjectsForUserTotalsCount(List<int> projectIds);
    Task<ProjectInfo> GetProjectInfo(int projectId);
    Task<ProjectMilestonesInfo> GetProjectMilestoneTasks(int projectId);
    /// <summary>
    /// Like the repository method of the same name, needs a contractor id as well as the project
    /// id.
    /// </summary>
    Task<ProjectOverview> GetProjectOverview(int projectId, int contractorId);
    Task<ProjectCountInfo> GetProjectCountInfo(int projectId);
    /// <summary>
    /// Has no Async suffix and no secondsToRefresh count, unlike
    /// IProjectClientPermissionsRepository.
    /// </summary>
    Task<ProjectClientPermissions> GetClientPermissionsForProject(int projectId);
    Task<MediaSupportedExtensionResponse> GetUserMediaUploadSettingsForProject(int projectId, MediaAssociationType mediaAssociationType);
}
