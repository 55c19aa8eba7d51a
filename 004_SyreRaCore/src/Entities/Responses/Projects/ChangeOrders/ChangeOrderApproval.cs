/*
 * One approval action on a change order: who acted, their user type, the resulting status, the
 * reason given, and when it happened.
 */
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Projects.ChangeOrders;

public class ChangeOrderApproval
{
    public string UserDisplayName { get; set; }

    public ChangeOrderStatusType Status { get; set; }

    public string Reason { get; set; }

    public int UserOId { get; set; }

    public DateTime ActionDate { get; set; }

    public UserType ApprovalUserType { get; set; }
}
