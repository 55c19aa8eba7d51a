/*
 * Takes the template from the page rather than the row. The item is never read, and the PageType
 * of the container's BindingContext decides the template for every row on that page.
 */
using SyreRa.UI.Entities.Enums.Shared;
using SyreRa.UI.Entities.Interfaces.Shared;

namespace SyreRa.UI.Selectors.Shared
{
    public class DefaultOneRowListPageCellTemplateSelector : DataTemplateSelector
    {
        public DataTemplate? DefaultTemplate { get; set; }
        public DataTemplate? AssignableUserTemplate { get; set; }
        public DataTemplate? OtherApprovedChangeOrderTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // A container bound to anything other than IDefaultOneRowDisplayListPageViewModel
            // throws, so this selector works only under a view model that implements that
            // interface.
            if (container.BindingContext is not IDefaultOneRowDisplayListPageViewModel pageBaseData)
                throw new Exception("DefaultOneRowListPageCellTemplateSelector requires IDefaultOneRowDisplayListPageViewModel to be the Binding Context");

            switch (pageBaseData.PageType)
            {
                // Both notification-recipient page types share AssignableUserTemplate, and any
                // page type not listed gets DefaultTemplate.
                case DefaultOneRowListPageType.ViewChangeOrderNotificationRecipients:
                case DefaultOneRowListPageType.PurchaseOrderNotificationRecipients:
                    return AssignableUserTemplate;
                case DefaultOneRowListPageType.OtherApprovedChangeOrders:
                    return OtherApprovedChangeOrderTemplate;
                default:
                    return DefaultTemplate;
            }
        }
    }
}
