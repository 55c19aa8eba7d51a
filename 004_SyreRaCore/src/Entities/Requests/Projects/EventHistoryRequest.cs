using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Requests.Projects;

/// <summary>
/// The event history of one project item.
/// </summary>
public class EventHistoryRequest : BaseRequest
{
    public int AssociationId { get; set; }
    public EventAssociationType AssociationType { get; set; }
}
