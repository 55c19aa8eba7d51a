using SyreRa.Core.Entities.Repository;

namespace SyreRa.Core.Entities.Responses.Projects;

/// <summary>
/// Cached assignable users; InactiveUsersExcluded records whether inactive users were filtered
/// out before caching.
/// </summary>
public class GetAssignableUsers : GenericBaseRepositoryResponse<List<AssignableUser>>
{
    public bool InactiveUsersExcluded { get; set; }

    public int ContractorId { get; set; }
}
