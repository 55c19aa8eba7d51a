/*
 * Every call builds a request from the HTTP helper's base request, fills in the change order or
 * project fields, and posts it to a route made of the controller name and an action name. It
 * returns the helper's deserialized result. The four calls that need only a change order id and a
 * project id share SendChangeOrderRequest, and the others set their own request types. Approve,
 * decline and delete use literal action names without the Async suffix of their methods, so
 * renaming those methods does not change their routes.
 */
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests.Projects;
using SyreRa.Core.Entities.Requests.Projects.ChangeOrders;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.ChangeOrders;

namespace SyreRa.Core.Services;

/// <summary>
/// A project's change orders: details, saving, deletion, approval and the people who may approve.
/// </summary>
public class ChangeOrdersService(IHttpHelper httpHelper) : ServiceBase, IChangeOrdersService
{
    private readonly IHttpHelper _httpHelper = httpHelper;

    protected override string ControllerName => "ChangeOrder";

    /// <summary>
    /// -1 is sent in place of a project id, since this lookup is given only the change order id.
    /// </summary>
    public async Task<ChangeOrderDetailsResponse> GetChangeOrderDetails(int changeOrderId) =>
        await SendChangeOrderRequest<ChangeOrderDetailsResponse>(changeOrderId, -1, nameof(GetChangeOrderDetails));

    /// <summary>
    /// The same change order without its costs, for users who may not see financials.
    /// </summary>
    public async Task<ChangeOrderDetailsResponse> GetChangeOrderDetailsForNoViewFinancialUsers(int changeOrderId) =>
        await SendChangeOrderRequest<ChangeOrderDetailsResponse>(changeOrderId, -1, nameof(GetChangeOrderDetailsForNoViewFinancialUsers));

    /// <summary>
    /// Unlike the two plain detail lookups, this one sends the real project id.
    /// </summary>
    public async Task<ChangeOrderDetailsResponse> GetChangeOrderDetailsForAddEdit(int changeOrderId, int projectId) =>
        await SendChangeOrderRequest<ChangeOrderDetailsResponse>(changeOrderId, projectId, nameof(GetChangeOrderDetailsForAddEdit));

    /// <summary>
    /// Posts to ChangeOrder/DeleteChangeOrder through the shared helper with both ids filled in.
    /// </summary>
    public async Task<OperationResult> DeleteChangeOrderAsync(int changeOrderId, int projectId) =>
        await SendChangeOrderRequest<OperationResult>(changeOrderId, projectId, "DeleteChangeOrder");

    /// <summary>
    /// The change order carries its files, so saving uses the maximum timeout.
    /// </summary>
    public async Task<OperationResult> UpdateChangeOrder(int projectId, ChangeOrderDetails changeOrderDetails, List<FileAttachment> fileAttachments, bool shouldReleaseChangeOrder)
    {
        var request = _httpHelper.GetBaseRequest<UpdateChangeOrderRequest>();
        request.ProjectId = projectId;
        request.ChangeOrderDetails = changeOrderDetails;
        request.FileAttachments = fileAttachments;
        request.ShouldReleaseChangeOrder = shouldReleaseChangeOrder;
        // The route uses nameof, so it is ChangeOrder/UpdateChangeOrder and follows any rename of
        // the method.
        return await _httpHelper.SendRequestWithMaxTimeOut<OperationResult, UpdateChangeOrderRequest>(request, $"{ControllerName}/{nameof(UpdateChangeOrder)}");
    }

    /// <summary>
    /// The two flags travel separately, so a caller can ask to clear choices, delete the listed
    /// selections, do both or do neither.
    /// </summary>
    public async Task<OperationResult> ClearChoiceAndDeleteChangeOrderLineItems(int projectId, int changeOrderId, List<int> selectionIds, bool shouldClearChoices, bool shouldDeleteSelections)
    {
        var request = _httpHelper.GetBaseRequest<ClearChangeOrderLineItemsRequest>();
        request.ProjectId = projectId;
        request.ChangeOrderId = changeOrderId;
        request.SelectionIds = selectionIds;
        request.ShouldClearChoices = shouldClearChoices;
        request.ShouldDeleteSelections = shouldDeleteSelections;
        return await _httpHelper.SendRequest<OperationResult, ClearChangeOrderLineItemsRequest>(request, $"{ControllerName}/{nameof(ClearChoiceAndDeleteChangeOrderLineItems)}");
    }

    public async Task<OperationResult> ApproveChangeOrderAsync(int changeOrderId, int projectId, string signatureContents)
    {
        var request = _httpHelper.GetBaseRequest<ChangeOrderApprovalRequest>();
        request.ChangeOrderId = changeOrderId;
        request.ProjectId = projectId;
        // The signature is sent as the given string, unchanged, and the route is the literal
        // ChangeOrder/ApproveChangeOrder.
        request.SignatureContents = signatureContents;
        return await _httpHelper.SendRequest<OperationResult, ChangeOrderApprovalRequest>(request, $"{ControllerName}/ApproveChangeOrder");
    }

    /// <summary>
    /// Only the project id is set, so the request names the project as a whole, not a single change
    /// order.
    /// </summary>
    public async Task<List<AssignableUser>> GetAssignableUsersForChangeOrderApprovals(int projectId)
    {
        var request = _httpHelper.GetBaseRequest<ProjectBaseRequest>();
        request.ProjectId = projectId;
        return await _httpHelper.SendRequest<List<AssignableUser>, ProjectBaseRequest>(request, $"{ControllerName}/{nameof(GetAssignableUsersForChangeOrderApprovals)}");
    }

    public async Task<ChangeOrderListResponse> GetChangeOrderList(int projectId)
    {
        var request = _httpHelper.GetBaseRequest<ProjectBaseRequest>();
        request.ProjectId = projectId;
        return await _httpHelper.SendRequest<ChangeOrderListResponse, ProjectBaseRequest>(request, $"{ControllerName}/{nameof(GetChangeOrderList)}");
    }

    public async Task<OperationResult> DeclineChangeOrderAsync(int changeOrderId, int projectId, string declineReason)
    {
        var request = _httpHelper.GetBaseRequest<DeclineChangeOrderRequest>();
        request.ChangeOrderId = changeOrderId;
        request.ProjectId = projectId;
        // The decline reason is sent as given, and this method does not check it for null or empty
        // text.
        request.DeclineReason = declineReason;
        return await _httpHelper.SendRequest<OperationResult, DeclineChangeOrderRequest>(request, $"{ControllerName}/DeclineChangeOrder");
    }

    /// <summary>
    /// Shared by the detail, add-edit and delete calls. The action is appended to the controller
    /// name, for example ChangeOrder/GetChangeOrderDetailsForAddEdit, and T is the type the helper
    /// returns.
    /// </summary>
    private async Task<T> SendChangeOrderRequest<T>(int changeOrderId, int projectId, string action)
    {
        var request = _httpHelper.GetBaseRequest<ChangeOrderRequest>();
        request.ChangeOrderId = changeOrderId;
        request.ProjectId = projectId;
        return await _httpHelper.SendRequest<T, ChangeOrderRequest>(request, $"{ControllerName}/{action}");
    }
}
