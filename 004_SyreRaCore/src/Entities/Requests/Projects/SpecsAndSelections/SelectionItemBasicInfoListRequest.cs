namespace SyreRa.Core.Entities.Requests.Projects.SpecsAndSelections;

public class SelectionItemBasicInfoListRequest
{
    public int ProjectId { get; set; }
}
