/*
 * Names one item of a project by id, ItemType and two forms of its name.
 */
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Projects;

public class ProjectEntity
{
    public int ItemId { get; set; }

    public ItemType ItemType { get; set; }

    public string ItemName { get; set; }

    public string DisplayedItemName { get; set; }
}
