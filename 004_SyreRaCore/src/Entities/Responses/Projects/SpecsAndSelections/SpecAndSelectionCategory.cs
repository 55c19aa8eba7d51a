/*
 * Names one specs and selections category by its item id.
 */
namespace SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;

public class SpecAndSelectionCategory
{
    public string Name { get; set; }

    public int ItemId { get; set; }
}
