/*
 * Contract for loading change order data: a project's change order list, the users who can be
 * assigned to approvals, and one change order's details. Details have a separate call for users
 * without view-financials access.
 */
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.ChangeOrders;

namespace SyreRa.Core.Entities.Interfaces.Repositories.ChangeOrderServices;

public interface IChangeOrderRepository
{
    Task<List<AssignableUser>> GetAssignableUsersForChangeOrderApprovals(int projectId);
    Task<ChangeOrderDetailsResponse> GetChangeOrderDetails(int changeOrderId);
    Task<ChangeOrderDetailsResponse> GetChangeOrderDetailsForNoViewFinancialUsers(int changeOrderId);
    Task<ChangeOrderListResponse> GetChangeOrderList(int projectId);
}
