// Stand-in for the company's server: the change-order list and declining a change order, answered
// from the projects' change orders as later calls changed them.
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Requests.Projects;
using SyreRa.Core.Entities.Requests.Projects.ChangeOrders;
using SyreRa.Core.Entities.Responses.Projects.ChangeOrders;

namespace SyreRa.Server;

public static partial class Program
{
    private static void MapChangeOrderScreens(RouteGroupBuilder api, State state)
    {
        var changeOrders = api.MapGroup("ChangeOrder");

        // A project's change orders; drafts are the contractor's own until released.
        Post<ProjectBaseRequest>(changeOrders, "GetChangeOrderList", state, (r, u) =>
        {
            var project = state.ProjectsOf(u).FirstOrDefault(p => p.Info.ProjectId == r.ProjectId);
            if (project is null) return Results.NotFound();
            var isContractor = u.UserType == UserType.Contractor;
            return new ChangeOrderListResponse
            {
                ChangeOrderList = project.ChangeOrders.Where(c => isContractor || c.Status != ChangeOrderStatusType.Draft)
                    .Select(c => new ChangeOrder { ChangeOrderId = c.ChangeOrderOId, Name = c.Name, Status = c.Status, TotalAmount = Total(c), CreatedDate = c.ContractDate })
                    .ToList(),
                CanUserAddEditChangeOrders = isContractor && Can(u, "CanViewFinancials"),
                CanUserEditFinancials = Can(u, "CanEditFinancials")
            };
        });

        // The caller's pending approval is declined with the reason given, and with it the order.
        Post<DeclineChangeOrderRequest>(changeOrders, "DeclineChangeOrder", state, (r, u) =>
        {
            var order = state.ProjectsOf(u).SelectMany(p => p.ChangeOrders).FirstOrDefault(c => c.ChangeOrderOId == r.ChangeOrderId);
            var approval = order?.ApprovalList?.FirstOrDefault(a => a.UserOId == u.UserId && a.Status == ChangeOrderStatusType.Pending);
            if (approval is null || string.IsNullOrWhiteSpace(r.DeclineReason) || order.Status is not (ChangeOrderStatusType.Pending or ChangeOrderStatusType.Submitted))
                return Refused();
            approval.Status = ChangeOrderStatusType.Declined;
            approval.Reason = r.DeclineReason;
            approval.ActionDate = DateTime.UtcNow;
            order.Status = ChangeOrderStatusType.Declined;
            return Done(order.ChangeOrderOId);
        });
    }
}
