namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.ChangeOrders
{
    /// <summary>
    /// Sent to a change order's details page: the change order to show.
    /// </summary>
    public class ChangeOrderDetailsPageDataTransfer
    {
        public int ChangeOrderId { get; set; }
    }
}
