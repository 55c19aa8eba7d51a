namespace SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;

public class CheckAttachedSelectionFilesOrCommentsDTO
{
    public int ProjectId { get; set; }

    public List<int> SelectionIdList { get; set; }
}
