namespace SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;

public class SpecAndSelectionDetailsListResponse
{
}
