/*
 * Pairs a contractor project group id with the group's name.
 */
namespace SyreRa.Core.Entities.Responses.Projects;

public class ProjectGroup
{
    public int ContractorProjectGroupId { get; set; }

    public string ProjectGroupName { get; set; }
}
