using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Requests.Projects;

/// <summary>
/// The items of a project that conversations can be attached to, of the given types.
/// </summary>
public class ProjectEntitiesRequest : ProjectBaseRequest
{
    public List<ItemType> ItemTypes { get; set; }
}
