/*
 * Decides whether a purchase order list group shows the DeclinedAndVoidedTemplate header or
 * EmptyHeaderTemplate. A string-keyed Grouping qualifies when its key is non-empty, and a single
 * PurchaseOrderListItemDisplayModel qualifies when its ItemType is non-empty. Anything else,
 * including a group with an empty key, gets the empty header.
 */
using SyreRa.Core.Entities.Extensions;
using SyreRa.UI.Entities.DisplayModels.Projects.PurchaseOrders;
using MvvmHelpers;

namespace SyreRa.UI.Selectors
{
    public class PurchaseOrderListGroupHeaderTemplateSelector : DataTemplateSelector
    {
        public DataTemplate? DeclinedAndVoidedTemplate { get; set; }
        public DataTemplate? EmptyHeaderTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            bool useHeader;

            if (item is Grouping<string, PurchaseOrderListItemDisplayModel> content &&
                !content.Key.IsEmpty())
                useHeader = true;
            else if (item is PurchaseOrderListItemDisplayModel contentItem &&
                !contentItem.ItemType.IsEmpty())
                useHeader = true;
            else
                useHeader = false;

            if (useHeader)
                return DeclinedAndVoidedTemplate;
            else
                return EmptyHeaderTemplate;
        }
    }
}
