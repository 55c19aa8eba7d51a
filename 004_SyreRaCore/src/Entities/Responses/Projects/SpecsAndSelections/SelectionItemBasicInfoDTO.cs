namespace SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;

/// <summary>
/// One selection in a project's selection list, by id.
/// </summary>
public class SelectionItemBasicInfoDTO
{
    public int SelectionItemId { get; set; }
}
