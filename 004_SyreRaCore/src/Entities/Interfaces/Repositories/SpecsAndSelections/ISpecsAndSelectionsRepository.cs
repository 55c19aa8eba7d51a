/*
 * Selection operations for a project: reading basic infos and details, attaching new files, and
 * making, clearing or declining a selection; every write returns an UpdateSelectionItemResponse.
 */
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Entities.Repository;
using SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;

namespace SyreRa.Core.Entities.Interfaces.Repositories.SpecsAndSelections;

public interface ISpecsAndSelectionsRepository
{
    /// <summary>
    /// needsToRefresh defaults to true, while the loadFromServer flag on GetSelectionItemDetails
    /// has no default and must always be passed.
    /// </summary>
    Task<SelectionItemBasicInfoListResponse> GetSelectionItemBasicInfosAsync(int projectId, bool needsToRefresh = true);
    /// <summary>
    /// The result is nullable, so callers must handle a missing item.
    /// </summary>
    Task<EstimateSpecAndSelectionItem?> GetSelectionItemDetails(int selectionId, int projectId, bool loadFromServer);
    Task<UpdateSelectionItemResponse?> AddNewFilesToSelectionAsync(int selectionId, int projectId, List<FileAttachment> newFileAttachments);
    Task<SpecAndSelectionDetailsListResponse> GetSelectionItemDetailList(int projectId);
    Task<UpdateSelectionItemResponse> MakeSelection(int selectionId, int projectId, int choosenOptionId, string description = "");
    /// <summary>
    /// Returns a nullable response, as AddNewFilesToSelectionAsync does; clearDeclinedOption is
    /// passed together with the option id.
    /// </summary>
    Task<UpdateSelectionItemResponse?> ClearSelection(int selectionId, int projectId, int optionId, bool clearDeclinedOption);
    Task<UpdateSelectionItemResponse> DeclineSelection(int selectionId, int projectId);
}
