namespace SyreRa.Core.Entities.Requests.Projects.SpecsAndSelections;

public class SelectionItemDetailsRequest
{
    public int ProjectId { get; set; }

    public int SelectionId { get; set; }
}
