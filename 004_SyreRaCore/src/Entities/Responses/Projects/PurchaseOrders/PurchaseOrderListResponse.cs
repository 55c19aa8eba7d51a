namespace SyreRa.Core.Entities.Responses.Projects.PurchaseOrders;

/// <summary>
/// A project's purchase orders and the settings the list page needs.
/// </summary>
public class PurchaseOrderListResponse
{
    public List<PurchaseOrderBasicInfo> PurchaseOrderList { get; set; }
    public bool CanUserEditFinancials { get; set; }
    public bool CanUserViewFinancials { get; set; }
    public bool DefaultRequireSignatureToAcceptSetting { get; set; }
    public string DefaultTermsAndConditionsByProject { get; set; }
    public bool IsPONotificationsEnabled { get; set; }
    public bool IsPurchaseOrderPrefixFeatureEnabled { get; set; }
    public long LastPurchaseOrderNumber { get; set; }
}
