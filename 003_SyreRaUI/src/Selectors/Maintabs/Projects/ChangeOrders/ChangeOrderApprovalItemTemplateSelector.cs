/*
 * Declined change-order items get DeclinedTemplate. Every other status, and any item that is not a
 * ChangeOrderItemDisplayModel, gets DefaultTemplate.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.UI.Entities.DisplayModels.Projects.ChangeOrders;

namespace SyreRa.UI.Selectors.Maintabs.Projects.ChangeOrders
{
    public class ChangeOrderApprovalItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate? DeclinedTemplate { get; set; }
        public DataTemplate? DefaultTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is not ChangeOrderItemDisplayModel content) return DefaultTemplate;

            // Only Declined is singled out, so Approved items share DefaultTemplate with every
            // other status.
            if (content.ChangeOrderStatus == ChangeOrderStatusType.Declined)
            {
                return DeclinedTemplate;
            }

            return DefaultTemplate;
        }
    }
}
