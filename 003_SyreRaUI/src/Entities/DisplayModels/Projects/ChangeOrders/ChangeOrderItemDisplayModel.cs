/*
 * List row for a change order: the three-line base plus status, payment status, optional total,
 * group header and reason, all plain properties without change notification.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.UI.Entities.DisplayModels.Defaults;

namespace SyreRa.UI.Entities.DisplayModels.Projects.ChangeOrders
{
    public class ChangeOrderItemDisplayModel : DefaultThreeRowDisplayModel
    {
        public ChangeOrderStatusType ChangeOrderStatus { get; set; }
        public ChangeOrderPaymentStatus PaymentStatus { get; set; }
        public decimal? TotalAmount { get; set; }
        public string GroupHeader { get; set; }
        public string Reason { get; set; }
    }
}
