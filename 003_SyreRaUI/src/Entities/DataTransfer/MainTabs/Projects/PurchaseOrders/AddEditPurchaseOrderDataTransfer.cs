namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.PurchaseOrders
{
    /// <summary>
    /// Sent to the add/edit purchase order page: the order to edit (or the number a new one takes)
    /// and the contractor's purchase-order settings the page starts from.
    /// </summary>
    public class AddEditPurchaseOrderDataTransfer
    {
        public bool IsFromAddNewPurchaseOrder { get; set; }

        public int PurchaseOrderId { get; set; }

        public long PurchaseOrderNumber { get; set; }

        public string DefaultTermsAndConditions { get; set; }

        public bool DefaultRequireSignatureToAcceptSetting { get; set; }

        public bool IsPurchaseOrderPrefixFeatureEnabled { get; set; }

        public bool CanUserEditFinancials { get; set; }

        public bool IsPONotificationsEnabled { get; set; }
    }
}
