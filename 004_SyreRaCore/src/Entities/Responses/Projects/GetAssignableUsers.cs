namespace SyreRa.Core.Entities.Responses.Projects;

public class GetAssignableUsers
{
    public Task<List<AssignableUser>> Result { get; set; }

    public int ContractorId { get; set; }

    public bool InactiveUsersExcluded { get; set; }

    public DateTime LastRefreshTime { get; set; }
}
