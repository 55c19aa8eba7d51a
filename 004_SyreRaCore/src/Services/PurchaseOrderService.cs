/*
 * Sends a project's purchase-order calls to the server through the injected IHttpHelper and
 * returns the typed responses. Every method follows the same order: it takes a base request of the
 * matching type from GetBaseRequest, sets only the fields its action uses, and sends the request
 * to ControllerName joined by a slash to the action name. The service keeps no state of its own
 * between calls.
 */
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests.Projects.PurchaseOrders;
using SyreRa.Core.Entities.Responses.Projects.PurchaseOrders;

namespace SyreRa.Core.Services;

/// <summary>
/// A project's purchase orders: the list, one order, saving, status changes and deletion.
/// </summary>
public class PurchaseOrderService(IHttpHelper httpHelper) : ServiceBase, IPurchaseOrderService
{
    private readonly IHttpHelper _httpHelper = httpHelper;

    /// <summary>
    /// Every route below starts with this value, so the list call, for example, goes to
    /// "PurchaseOrder/GetPurchaseOrderList".
    /// </summary>
    protected override string ControllerName => "PurchaseOrder";

    public async Task<PurchaseOrderListResponse> GetPurchaseOrderListAsync(int projectId, PurchaseOrderStatusType statusType, PurchaseOrderVarianceType varianceType, int assigneeId)
    {
        var request = _httpHelper.GetBaseRequest<PurchaseOrderListRequest>();
        request.ProjectId = projectId;
        request.PurchaseOrderStatusType = statusType;
        request.PurchaseOrderVarianceType = varianceType;
        // The filters are set after GetBaseRequest, so they overwrite anything it put in those
        // fields. All four are sent without checks, so an assigneeId of 0 reaches the server as 0.
        request.AssigneeId = assigneeId;
        return await _httpHelper.SendRequest<PurchaseOrderListResponse, PurchaseOrderListRequest>(request, $"{ControllerName}/GetPurchaseOrderList");
    }

    public async Task<PurchaseOrderDetailsResponse> GetPurchaseOrderDetailsAsync(int purchaseOrderId)
    {
        // PurchaseOrderRequest also serves the status change and the deletion. Each of those
        // methods fills only its own fields and leaves the rest as GetBaseRequest returned them.
        var request = _httpHelper.GetBaseRequest<PurchaseOrderRequest>();
        request.PurchaseOrderId = purchaseOrderId;
        return await _httpHelper.SendRequest<PurchaseOrderDetailsResponse, PurchaseOrderRequest>(request, $"{ControllerName}/GetPurchaseOrderDetails");
    }

    /// <summary>
    /// Orders carry their files, so saving uses the maximum timeout.
    /// </summary>
    public async Task<UpdatePurchaseOrderResponse> UpdatePurchaseOrderAsync(PurchaseOrderDetails purchaseOrderDetails, bool shouldNotify)
    {
        var request = _httpHelper.GetBaseRequest<UpdatePurchaseOrderRequest>();
        request.PurchaseOrderDetails = purchaseOrderDetails;
        request.ShouldNotify = shouldNotify;
        return await _httpHelper.SendRequestWithMaxTimeOut<UpdatePurchaseOrderResponse, UpdatePurchaseOrderRequest>(request, $"{ControllerName}/UpdatePurchaseOrder");
    }

    /// <summary>
    /// updatedDate is the order's date as it was loaded, so the server can refuse a change made
    /// over a newer one.
    /// </summary>
    public async Task<UpdatePurchaseOrderResponse> UpdatePurchaseOrderStatusAsync(int purchaseOrderId, PurchaseOrderStatusType statusType, DateTime updatedDate)
    {
        var request = _httpHelper.GetBaseRequest<PurchaseOrderRequest>();
        request.PurchaseOrderId = purchaseOrderId;
        request.PurchaseOrderStatusType = statusType;
        // The date is passed on unchanged, including its Kind, and is not converted here.
        request.UpdatedDate = updatedDate;
        return await _httpHelper.SendRequest<UpdatePurchaseOrderResponse, PurchaseOrderRequest>(request, $"{ControllerName}/UpdatePurchaseOrderStatus");
    }

    public async Task<UpdatePurchaseOrderResponse> DeletePurchaseOrderAsync(int purchaseOrderId, bool moveFilesToProject)
    {
        var request = _httpHelper.GetBaseRequest<PurchaseOrderRequest>();
        request.PurchaseOrderId = purchaseOrderId;
        request.MoveFilesToProject = moveFilesToProject;
        return await _httpHelper.SendRequest<UpdatePurchaseOrderResponse, PurchaseOrderRequest>(request, $"{ControllerName}/DeletePurchaseOrder");
    }
}
