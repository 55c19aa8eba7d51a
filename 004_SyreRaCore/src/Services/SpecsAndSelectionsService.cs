/*
 * Wraps the server's specs-and-selections actions in typed calls. Each method takes a base request
 * from the HTTP helper, fills in the project id and any selection ids or item, and posts it. The
 * path is ControllerName plus an action name, and the typed response is returned. Every call uses
 * the helper's longest timeout, either through useMaxTimeOut or through SendRequestWithMaxTimeOut.
 * The service holds no state beyond the helper.
 */
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests.Projects;
using SyreRa.Core.Entities.Requests.Projects.SpecsAndSelections;
using SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;

namespace SyreRa.Core.Services;

public class SpecsAndSelectionsService : ServiceBase, ISpecsAndSelectionsService
{
    private readonly IHttpHelper _httpHelper;

    public SpecsAndSelectionsService(IHttpHelper httpHelper)
    {
        _httpHelper = httpHelper;
    }

    /// <summary>
    /// This is the first path segment of every action here, for example
    /// "SpecsAndSelections/GetSelectionItemDetail".
    /// </summary>
    protected override string ControllerName => "SpecsAndSelections";

    public async Task<List<SpecAndSelectionCategory>> GetProjectSpecsAndSelectionCategories(int projectId)
    {
        // The helper supplies the shared request fields, and only the project id is added.
        var request = _httpHelper.GetBaseRequest<ProjectBaseRequest>();
        request.ProjectId = projectId;
        return await _httpHelper.SendRequest<List<SpecAndSelectionCategory>, ProjectBaseRequest>(request, $"{ControllerName}/GetProjectSpecsAndSelectionCategories", useMaxTimeOut: true);
    }

    /// <summary>
    /// This posts to "UpdateSelectionItem" with the same request shape that UpdateSelectionItem
    /// sends to "UpdateSelectionItemV2". Pick the method by the endpoint the caller needs.
    /// </summary>
    public async Task<UpdateSelectionItemResponse> UpdateSelectionItemForChangeOrder(int projectId, EstimateSpecAndSelectionItem selectionItemToUpdate)
    {
        var request = _httpHelper.GetBaseRequest<UpdateSelectionItemRequest>();
        request.ProjectId = projectId;
        request.SelectionToUpdate = selectionItemToUpdate;
        return await _httpHelper.SendRequest<UpdateSelectionItemResponse, UpdateSelectionItemRequest>(request, $"{ControllerName}/UpdateSelectionItem", useMaxTimeOut: true);
    }

    /// <summary>
    /// The server answers with one bool for the whole list of selection ids.
    /// </summary>
    public async Task<bool> CheckIfSelectionsContainAttachedFilesOrComments(int projectId, List<int> selectionIdList)
    {
        var request = _httpHelper.GetBaseRequest<CheckAttachedSelectionFilesOrCommentsDTO>();
        request.ProjectId = projectId;
        request.SelectionIdList = selectionIdList;
        return await _httpHelper.SendRequest<bool, CheckAttachedSelectionFilesOrCommentsDTO>(request, $"{ControllerName}/CheckAttachedFilesOrCommentsOnSelections", useMaxTimeOut: true);
    }

    public async Task<SelectionItemBasicInfoListResponse> GetSelectionItemInfoForProject(int projectId)
    {
        var request = _httpHelper.GetBaseRequest<SelectionItemBasicInfoListRequest>();
        request.ProjectId = projectId;
        return await _httpHelper.SendRequest<SelectionItemBasicInfoListResponse, SelectionItemBasicInfoListRequest>(request, $"{ControllerName}/GetSelectionItemBasicInfoList", useMaxTimeOut: true);
    }

    /// <summary>
    /// The id list comes before the project id here, the reverse of most methods in this class.
    /// </summary>
    public async Task<SpecAndSelectionDetailsListResponse> GetSpecAndSelectionDetailsList(List<int> selectionIdListDetailsToFetch, int projectId)
    {
        var request = _httpHelper.GetBaseRequest<SelectionItemDetailListRequest>();
        request.ProjectId = projectId;
        request.SelectionIdList = selectionIdListDetailsToFetch;
        return await _httpHelper.SendRequest<SpecAndSelectionDetailsListResponse, SelectionItemDetailListRequest>(request, $"{ControllerName}/GetProjectSpecsAndSelectionDetailsList", useMaxTimeOut: true);
    }

    /// <summary>
    /// Both arguments are ints, selection first and project second, so swapping them still compiles
    /// and silently asks for the wrong item.
    /// </summary>
    public async Task<SelectionItemDetailResponse> GetSelectionDetails(int selectionId, int projectId)
    {
        var request = _httpHelper.GetBaseRequest<SelectionItemDetailsRequest>();
        request.ProjectId = projectId;
        request.SelectionId = selectionId;
        return await _httpHelper.SendRequest<SelectionItemDetailResponse, SelectionItemDetailsRequest>(request, $"{ControllerName}/GetSelectionItemDetail", useMaxTimeOut: true);
    }

    /// <summary>
    /// This targets the V2 action through SendRequestWithMaxTimeOut rather than through the
    /// useMaxTimeOut flag.
    /// </summary>
    public async Task<UpdateSelectionItemResponse> UpdateSelectionItem(int projectId, EstimateSpecAndSelectionItem selectionItemToUpdate)
    {
        var request = _httpHelper.GetBaseRequest<UpdateSelectionItemRequest>();
        request.ProjectId = projectId;
        request.SelectionToUpdate = selectionItemToUpdate;
        return await _httpHelper.SendRequestWithMaxTimeOut<UpdateSelectionItemResponse, UpdateSelectionItemRequest>(request, $"{ControllerName}/UpdateSelectionItemV2");
    }
}
