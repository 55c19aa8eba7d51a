namespace SyreRa.Core.Entities.Responses.Projects.ChangeOrders;

/// <summary>
/// A project's change orders and what the signed-in user may do with them.
/// </summary>
public class ChangeOrderListResponse
{
    public List<ChangeOrder> ChangeOrderList { get; set; }

    public bool CanUserAddEditChangeOrders { get; set; }

    public bool CanUserEditFinancials { get; set; }
}
