namespace SyreRa.Core.Entities.Responses.Projects.PurchaseOrders;

/// <summary>
/// A bill received against a purchase order.
/// </summary>
public class PurchaseOrderBill
{
    public int PurchaseOrderBillId { get; set; }

    public string BillNumber { get; set; }

    public DateTime? BillDate { get; set; }

    public bool IsReadyToPay { get; set; }

    public decimal Total { get; set; }
}
