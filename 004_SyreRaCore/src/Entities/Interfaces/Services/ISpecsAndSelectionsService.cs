/*
 * Spec and selection calls for a project: categories, basic infos, detail lists for chosen ids,
 * single details, updates of a selection item directly or for a change order, and a check for
 * attached files or comments.
 */
using SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;

namespace SyreRa.Core.Entities.Interfaces.Services;

public interface ISpecsAndSelectionsService
{
    Task<List<SpecAndSelectionCategory>> GetProjectSpecsAndSelectionCategories(int projectId);
    Task<UpdateSelectionItemResponse> UpdateSelectionItemForChangeOrder(int projectId, EstimateSpecAndSelectionItem selectionItemToUpdate);
    /// <summary>
    /// Checks a list of selection ids at once and returns one bool for all of them.
    /// </summary>
    Task<bool> CheckIfSelectionsContainAttachedFilesOrComments(int projectId, List<int> selectionIdList);
    Task<SelectionItemBasicInfoListResponse> GetSelectionItemInfoForProject(int projectId);
    /// <summary>
    /// Takes the selection ids whose details are wanted, then the project id.
    /// </summary>
    Task<SpecAndSelectionDetailsListResponse> GetSpecAndSelectionDetailsList(List<int> selectionIdListDetailsToFetch, int projectId);
    Task<SelectionItemDetailResponse> GetSelectionDetails(int selectionId, int projectId);
    Task<UpdateSelectionItemResponse> UpdateSelectionItem(int projectId, EstimateSpecAndSelectionItem selectionItemToUpdate);
}
