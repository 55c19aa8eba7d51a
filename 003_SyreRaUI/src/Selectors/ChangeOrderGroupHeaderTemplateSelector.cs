/*
 * Decides whether a change-order group gets the real header or an empty one. The item may be a
 * string-keyed Grouping, which earns ChangeOrderHeaderTemplate when its key is non-empty, or a
 * single ChangeOrderItemDisplayModel, which earns it only when its status is Approved or Declined.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.UI.Entities.DisplayModels.Projects.ChangeOrders;
using MvvmHelpers;
using SyreRa.Core.Entities.Extensions;

namespace SyreRa.UI.Selectors
{
    public class ChangeOrderGroupHeaderTemplateSelector : DataTemplateSelector
    {
        public DataTemplate? ChangeOrderHeaderTemplate { get; set; }
        public DataTemplate? EmptyHeaderTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            bool useHeader;

            // The group check runs first, so a group with an empty key falls to the item check,
            // fails it because it is not an item, and gets EmptyHeaderTemplate.
            if (item is Grouping<string, ChangeOrderItemDisplayModel> content && 
                !content.Key.IsEmpty())
                useHeader = true;
            else if (item is ChangeOrderItemDisplayModel contentItem &&
                (contentItem.ChangeOrderStatus == ChangeOrderStatusType.Approved ||
                contentItem.ChangeOrderStatus == ChangeOrderStatusType.Declined))
                useHeader = true;
            else
                useHeader = false;

            if (useHeader)
                return ChangeOrderHeaderTemplate;
            else
                return EmptyHeaderTemplate;
        }
    }
}
