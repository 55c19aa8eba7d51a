namespace SyreRa.Core.Entities.Responses.Projects.PurchaseOrders;

/// <summary>
/// One purchase order and what the user may do with it.
/// </summary>
public class PurchaseOrderDetailsResponse
{
    public PurchaseOrderDetails PurchaseOrderDetails { get; set; }
    public bool CanUserEditFinancials { get; set; }
    public bool CanUserViewFinancials { get; set; }
    public bool DefaultRequireSignatureToAcceptSetting { get; set; }
    public bool IsPONotificationsEnabled { get; set; }
}
