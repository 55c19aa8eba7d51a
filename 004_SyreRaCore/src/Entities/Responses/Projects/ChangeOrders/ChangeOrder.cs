namespace SyreRa.Core.Entities.Responses.Projects.ChangeOrders;

public class ChangeOrder
{
    public string Name { get; set; }

    public decimal TotalAmount { get; set; }
}
