using SyreRa.Core.Entities.Responses.Projects.PurchaseOrders;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.PurchaseOrders
{
    /// <summary>
    /// Sent to the payments and credits page: a purchase order's payments (or the credit used)
    /// and the title the page shows for them.
    /// </summary>
    public class PurchaseOrderPaymentsAndCreditsDataTransfer
    {
        public List<PurchaseOrderPayment> PaymentOrCreditList { get; set; }

        public string PageTitle { get; set; }
    }
}
