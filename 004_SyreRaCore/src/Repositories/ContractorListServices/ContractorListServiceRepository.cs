/*
 * Caches four assignable-user lists from the contractor list service, so repeated calls within a
 * time window skip the service. Each public method checks its own snapshot against the current
 * contractor, the inactive-user flag and the snapshot's age. The project lists also check the
 * project id, and the roles list checks the role filter. On any mismatch it fetches, optionally
 * drops inactive users, stamps the snapshot with UTC time and contractor, and replaces the cache.
 * Only the latest request's parameters are kept per cache, so alternating between two projects
 * refetches every time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.ContractorListServices;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Repository;
using SyreRa.Core.Entities.Responses.Projects;

namespace SyreRa.Core.Repositories.ContractorListServices;

public class ContractorListServiceRepository : BaseServiceRepository, IContractorListServiceRepository
{
    private readonly IContractorListService _contractorListService;
    private readonly IUserDataHelper _userDataHelper;
    /// <summary>
    /// Each property holds one snapshot for one public method and starts unset. It is replaced
    /// whole on refresh, never merged. The all-users and trade-partner caches share a type but stay
    /// separate, so one list never answers for the other.
    /// </summary>
    private GetAssignableUsers AssignableContractorAndPartnerUserListResponse { get; set; }
    private GetProjectAssignableUser ProjectAssignableUserListResponse { get; set; }
    private GetProjectAssignableUserWithRoles ProjectAssignableContractorUserWithRolesResponse { get; set; }
    private GetAssignableUsers AssignablePartnerUsersListResponse { get; set; }
    
    public ContractorListServiceRepository(IContractorListService contractorListService, IUserDataHelper userDataHelper)
    {
        _contractorListService = contractorListService;
        _userDataHelper = userDataHelper;
    }
    
    public async Task<List<AssignableUser>> GetAssignableUsersList(int secondsToRefresh, bool excludeInactiveUsers)
    {
        // A first call refreshes because nothing is cached yet. After that, a different contractor
        // in the user data, a flipped excludeInactiveUsers or an expired snapshot forces a
        // refetch.
        if (RequiresAssignableUsersToRefresh(secondsToRefresh, excludeInactiveUsers, AssignableContractorAndPartnerUserListResponse))
        {
            var assignableUsers = await _contractorListService.GetAssignableUsers();
            
            var repository = BuildGetAssignableUsersRepositoryObject(excludeInactiveUsers, assignableUsers);

            // The snapshot is assigned only after the awaited service call returns, so a call that
            // throws leaves the previous snapshot in place.
            AssignableContractorAndPartnerUserListResponse = repository;

            return repository.Result;
        }
        
        return AssignableContractorAndPartnerUserListResponse.Result;

    }

    public async Task<List<AssignableUser>> GetAssignableTradePartnerUsers(int secondsToRefresh, bool excludeInactiveUsers)
    {
        // This uses the same rules as the all-users list but against its own snapshot, so
        // refreshing one does not refresh the other.
        if (RequiresAssignableUsersToRefresh(secondsToRefresh, excludeInactiveUsers, AssignablePartnerUsersListResponse))
        {
            var assignableUsers = await _contractorListService.GetAssignableTradePartnerUsers();
            
            var repository = BuildGetAssignableUsersRepositoryObject(excludeInactiveUsers, assignableUsers);

            AssignablePartnerUsersListResponse = repository;
                
            return repository.Result;
        }
        
        return AssignablePartnerUsersListResponse.Result;
    }

    public async Task<List<AssignableUser>> GetProjectContractorAndClientAssignableUsers(int secondsToRefresh, int projectId, bool excludeInActiveUsers)
    {
        // The project id is part of the cache key. Asking for project 7, then project 9, replaces
        // the project 7 list, so asking for 7 again refetches it.
        if (RequiresProjectUsersRepoRefresh(secondsToRefresh, projectId, excludeInActiveUsers, ProjectAssignableUserListResponse))
        {
            var assignableUsers = await _contractorListService.GetProjectContractorAndClientAssignableUsers(projectId);
            
            var repository = BuildGetProjectAssignableUsersRepositoryObject(projectId, excludeInActiveUsers, assignableUsers);
            ProjectAssignableUserListResponse = repository;
            return repository.Result;
        }

        return ProjectAssignableUserListResponse.Result;
    }

    public async Task<List<AssignableUser>> GetAssignableContractorUsersWithRolesForProject(int secondsToRefresh, int projectId, bool excludeInActiveUsers, List<UserRole> userRolesToFilter)
    {
        if (RequiresProjectUsersWithRolesRefresh(secondsToRefresh, projectId, excludeInActiveUsers, userRolesToFilter))
        {
            var assignableUsers = await _contractorListService.GetAssignableContractorUsersWithRolesForProject(projectId, userRolesToFilter);
            var repository = BuildGetProjectAssignableUsersWithRolesRepositoryObject(projectId, excludeInActiveUsers, userRolesToFilter, assignableUsers);
            ProjectAssignableContractorUserWithRolesResponse = repository;
            return repository.Result;
        }

        return ProjectAssignableContractorUserWithRolesResponse.Result;
    }
    
    /// <summary>
    /// This is the shared staleness test, and the project and role snapshots also pass through it
    /// as this base type. NeedsToRefresh comes from the base repository and judges age from
    /// LastRefreshTime and secondsToRefresh.
    /// </summary>
    private bool RequiresAssignableUsersToRefresh(int secondsToRefresh, bool excludeInactiveUsers, GetAssignableUsers getAssignableUsers)
    {
        // The unset check comes first, so once it is true, short-circuiting skips the member reads
        // after it.
        return getAssignableUsers.IsNull() 
               || _userDataHelper.GetUserData().ContractorId != getAssignableUsers.ContractorId
               || getAssignableUsers.InactiveUsersExcluded != excludeInactiveUsers
               || NeedsToRefresh(getAssignableUsers.LastRefreshTime, secondsToRefresh);
    }

    private bool RequiresProjectUsersRepoRefresh(int secondsToRefresh, int projectId, bool excludeInActiveUsers, GetProjectAssignableUser getProjectAssignableUserResponse)
    {
        // ProjectId is read only after the base test finds nothing stale, because || stops at the
        // first true condition.
        return RequiresAssignableUsersToRefresh(secondsToRefresh, excludeInActiveUsers, getProjectAssignableUserResponse) 
               || getProjectAssignableUserResponse.ProjectId != projectId;
    }

    private bool RequiresProjectUsersWithRolesRefresh(int secondsToRefresh, int projectId, bool excludeInActiveUsers, List<UserRole> userRolesToFilter)
    {
        // The cached roles count as the same set only when the intersection's size equals both
        // list sizes. For example, requested [A, B] against cached [A] gives an intersection of 1,
        // not 2, so it refetches. Requested [B, A] against cached [A, B] gives 2, 2 and 2, so role
        // order does not matter. Intersect returns distinct values, so a request that lists a role
        // twice never matches.
        return RequiresProjectUsersRepoRefresh(secondsToRefresh, projectId, excludeInActiveUsers, ProjectAssignableContractorUserWithRolesResponse)
               || userRolesToFilter.Intersect(ProjectAssignableContractorUserWithRolesResponse.UserRolesToFilter).Count() != userRolesToFilter.Count
               || userRolesToFilter.Intersect(ProjectAssignableContractorUserWithRolesResponse.UserRolesToFilter).Count() != ProjectAssignableContractorUserWithRolesResponse.UserRolesToFilter.Count
            ;
    }

    /// <summary>
    /// ContractorId is read from the user data when the snapshot is built, which is what lets a
    /// later contractor switch invalidate the cache.
    /// </summary>
    private GetAssignableUsers BuildGetAssignableUsersRepositoryObject(bool excludeInactiveUsers, List<AssignableUser> assignableUsers)
    {
        // Only users whose IsActive is exactly true are kept. The flag is recorded so that a later
        // call with the opposite flag is not served this filtered list.
        if (excludeInactiveUsers)
        {
            assignableUsers = assignableUsers.Where(i => i.IsActive == true).ToList();
        }

        var getAssignableUsersResponse = new GetAssignableUsers
        {
            Result = assignableUsers,
            LastRefreshTime = DateTime.UtcNow,
            ContractorId = _userDataHelper.GetUserData().ContractorId,
            InactiveUsersExcluded = excludeInactiveUsers
        };
        return getAssignableUsersResponse;
    }
    
    private GetProjectAssignableUser BuildGetProjectAssignableUsersRepositoryObject(int projectId, bool excludeInactiveUsers, List<AssignableUser> assignableUsers)
    {
        if (excludeInactiveUsers)
        {
            assignableUsers = assignableUsers.Where(i => i.IsActive == true).ToList();
        }

        var getProjectAssignableUserResponse = new GetProjectAssignableUser
        {
            Result = assignableUsers,
            LastRefreshTime = DateTime.UtcNow,
            ContractorId = _userDataHelper.GetUserData().ContractorId,
            InactiveUsersExcluded = excludeInactiveUsers,
            ProjectId = projectId
        };
        return getProjectAssignableUserResponse;
    }

    /// <summary>
    /// The requested role list is stored as passed, and the role set test on the next call compares
    /// against it.
    /// </summary>
    private GetProjectAssignableUserWithRoles BuildGetProjectAssignableUsersWithRolesRepositoryObject(int projectId, bool excludeInactiveUsers,
        List<UserRole> userRolesToFilter,
        List<AssignableUser> assignableUsers)
    {
        if (excludeInactiveUsers)
        {
            assignableUsers = assignableUsers.Where(i => i.IsActive == true).ToList();
        }

        var getProjectAssignableUserWithRolesResponse = new GetProjectAssignableUserWithRoles
        {
            Result = assignableUsers,
            LastRefreshTime = DateTime.UtcNow,
            ContractorId = _userDataHelper.GetUserData().ContractorId,
            InactiveUsersExcluded = excludeInactiveUsers,
            ProjectId = projectId,
            UserRolesToFilter = userRolesToFilter 
        };
        return getProjectAssignableUserWithRolesResponse;
    }
}
