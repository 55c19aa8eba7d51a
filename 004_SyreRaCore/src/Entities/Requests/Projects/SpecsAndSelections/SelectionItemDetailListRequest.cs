namespace SyreRa.Core.Entities.Requests.Projects.SpecsAndSelections;

public class SelectionItemDetailListRequest
{
    public int ProjectId { get; set; }

    public List<int> SelectionIdList { get; set; }
}
