/*
 * Purchase order list, details and changes; every write returns an UpdatePurchaseOrderResponse,
 * including status updates with a date and deletes with a move-files flag.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Projects.PurchaseOrders;

namespace SyreRa.Core.Entities.Interfaces.Services;

public interface IPurchaseOrderService
{
    /// <summary>
    /// Filters the list by status type, variance type and assignee id together.
    /// </summary>
    Task<PurchaseOrderListResponse> GetPurchaseOrderListAsync(int projectId, PurchaseOrderStatusType statusType, PurchaseOrderVarianceType varianceType, int assigneeId);
    Task<PurchaseOrderDetailsResponse> GetPurchaseOrderDetailsAsync(int purchaseOrderId);
    Task<UpdatePurchaseOrderResponse> UpdatePurchaseOrderAsync(PurchaseOrderDetails purchaseOrderDetails, bool shouldNotify);
    Task<UpdatePurchaseOrderResponse> UpdatePurchaseOrderStatusAsync(int purchaseOrderId, PurchaseOrderStatusType statusType, DateTime updatedDate);
    /// <summary>
    /// moveFilesToProject is required, so every delete must say what happens to the order's files.
    /// </summary>
    Task<UpdatePurchaseOrderResponse> DeletePurchaseOrderAsync(int purchaseOrderId, bool moveFilesToProject);
}
