/*
 * A generic list entry with an ID, text, a default flag and a display order.
 */
namespace SyreRa.Core.Entities.Responses;

public class GenericListItem
{
    public int ItemId { get; set; }

    public string ItemText { get; set; }

    public bool IsDefault { get; set; }

    public int DisplayOrder { get; set; }
}
