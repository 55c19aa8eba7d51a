/*
 * Adds a list of selection ids to the fields of ProjectBaseRequest.
 */
using SyreRa.Core.Entities.Requests.Projects;

namespace SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;

public class CheckAttachedSelectionFilesOrCommentsDTO : ProjectBaseRequest
{
    public List<int> SelectionIdList { get; set; }
}
