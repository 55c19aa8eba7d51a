namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.ChangeOrders
{
    /// <summary>
    /// Sent to the add/edit change order page: the change order to edit (0 for a new one) and
    /// whether it is a draft, which makes the page an edit page with a delete button.
    /// </summary>
    public class AddEditChangeOrderPageDataTransfer
    {
        public int ChangeOrderId { get; set; }

        public bool IsDraftChangeOrder { get; set; }
    }
}
