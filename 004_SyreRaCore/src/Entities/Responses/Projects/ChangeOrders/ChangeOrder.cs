/*
 * Summary of one change order, with its name, total amount, ID, status and creation date.
 */
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Projects.ChangeOrders;

public class ChangeOrder
{
    public string Name { get; set; }

    public decimal TotalAmount { get; set; }

    public int ChangeOrderId { get; set; }

    public ChangeOrderStatusType Status { get; set; }

    public DateTime CreatedDate { get; set; }
}
