/*
 * Change order reads and writes for a project: three detail variants, a list, an update with file
 * attachments and a release flag, delete, approve with signature contents, decline with a reason,
 * and clearing choices or deleting line items.
 */
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Entities.Repository;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Projects.ChangeOrders;

namespace SyreRa.Core.Entities.Interfaces.Services;

public interface IChangeOrdersService
{
    Task<ChangeOrderDetailsResponse> GetChangeOrderDetails(int changeOrderId);
    Task<ChangeOrderDetailsResponse> GetChangeOrderDetailsForNoViewFinancialUsers(int changeOrderId);
    /// <summary>
    /// Unlike the other two detail reads, this one also takes the project id.
    /// </summary>
    Task<ChangeOrderDetailsResponse> GetChangeOrderDetailsForAddEdit(int changeOrderId, int projectId);
    Task<OperationResult> UpdateChangeOrder(int projectId, ChangeOrderDetails changeOrderDetails, List<FileAttachment> fileAttachments, bool shouldReleaseChangeOrder);
    Task<OperationResult> DeleteChangeOrderAsync(int changeOrderId, int projectId);
    /// <summary>
    /// The two booleans choose separately whether choices are cleared and whether the listed
    /// selections are deleted.
    /// </summary>
    Task<OperationResult> ClearChoiceAndDeleteChangeOrderLineItems(int projectId, int changeOrderId, List<int> selectionIds, bool shouldClearChoices, bool shouldDeleteSelections);
    Task<OperationResult> ApproveChangeOrderAsync(int changeOrderId, int projectId, string signatureContents);
    /// <summary>
    /// Returns the users who can be assigned change order approvals for the project.
    /// </summary>
    Task<List<AssignableUser>> GetAssignableUsersForChangeOrderApprovals(int projectId);
    Task<ChangeOrderListResponse> GetChangeOrderList(int projectId);
    Task<OperationResult> DeclineChangeOrderAsync(int changeOrderId, int projectId, string declineReason);
}
