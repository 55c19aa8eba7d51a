/*
 * Project request for the details of several selection items, which it names by the IDs in
 * SelectionIdList.
 */
using SyreRa.Core.Entities.Requests.Projects;

namespace SyreRa.Core.Entities.Requests.Projects.SpecsAndSelections;

public class SelectionItemDetailListRequest : ProjectBaseRequest
{
    public List<int> SelectionIdList { get; set; }
}
