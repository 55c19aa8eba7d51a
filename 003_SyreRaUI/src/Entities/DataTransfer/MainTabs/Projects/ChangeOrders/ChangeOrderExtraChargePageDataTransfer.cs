using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Projects.ChangeOrders;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.ChangeOrders
{
    /// <summary>
    /// Sent to the extra charge page: the change order being edited (the same instance, which the
    /// page fills in), whether the extra charge fee or the tax is edited, and add or edit.
    /// </summary>
    public class ChangeOrderExtraChargePageDataTransfer
    {
        public bool IsFromExtraChargeFee { get; set; }

        public ChangeOrderExtraChargeState ExtraChargeState { get; set; }

        public ChangeOrderDetails ChangeOrderDetails { get; set; }
    }
}
