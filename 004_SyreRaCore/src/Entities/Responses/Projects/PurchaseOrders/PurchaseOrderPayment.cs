namespace SyreRa.Core.Entities.Responses.Projects.PurchaseOrders;

/// <summary>
/// A payment or credit made on a purchase order.
/// </summary>
public class PurchaseOrderPayment
{
    public int PurchaseOrderPaymentId { get; set; }

    public DateTime? PaymentDate { get; set; }

    public string Notes { get; set; }

    public decimal Amount { get; set; }
}
