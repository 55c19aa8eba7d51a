/*
 * Project request with no fields of its own, used to ask for the basic selection item list.
 */
using SyreRa.Core.Entities.Requests.Projects;

namespace SyreRa.Core.Entities.Requests.Projects.SpecsAndSelections;

public class SelectionItemBasicInfoListRequest : ProjectBaseRequest
{
}
