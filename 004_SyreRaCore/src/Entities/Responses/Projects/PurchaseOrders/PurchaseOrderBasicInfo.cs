/*
 * Summarizes one purchase order for a list: display name, recipient, status, total as a decimal,
 * ids, variance kind and a long order number.
 */
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Projects.PurchaseOrders;

public class PurchaseOrderBasicInfo
{
    public string DisplayName { get; set; }

    public string IssuedTo { get; set; }

    public PurchaseOrderStatusType PurchaseOrderStatusType { get; set; }

    public decimal Total { get; set; }

    public int PurchaseOrderId { get; set; }

    public int ContractorPartnerID { get; set; }

    public PurchaseOrderVarianceType PurchaseOrderVariance { get; set; }

    public long Number { get; set; }
}
