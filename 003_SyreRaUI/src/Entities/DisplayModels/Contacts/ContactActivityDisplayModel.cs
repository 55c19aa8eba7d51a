using SyreRa.UI.Entities.DisplayModels.Defaults;

namespace SyreRa.UI.Entities.DisplayModels.Contacts;

/// <summary>
/// A row of a contact's activities: the two-line row plus the activity's id, which opens its
/// details.
/// </summary>
public class ContactActivityDisplayModel : DefaultTwoRowDisplayModel
{
    public int ActivityId { get; set; }
}
