namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.ChangeOrders
{
    /// <summary>
    /// Sent to the approval signature page: the change order to approve, its title, and whether the
    /// files page came first (it then closes too once the order is approved).
    /// </summary>
    public class ChangeOrderApprovalSignaturePageDataTransfer
    {
        public int ChangeOrderId { get; set; }

        public string ChangeOrderTitle { get; set; }

        public bool ContainsApprovedFiles { get; set; }
    }
}
