/*
 * Maps each row of a purchase order's detail list to a template by its
 * PurchaseOrderDetailListItemType. This lets one list mix line items, their total, attached files,
 * an empty-attachment placeholder, add buttons and newly added media. Items of another type, and
 * any enum value without a case, fall back to OneRowTemplate.
 */
using SyreRa.UI.Entities.DisplayModels.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Enums.MainTabs.Projects.PurchaseOrders;

namespace SyreRa.UI.Selectors.Maintabs.Projects.PurchaseOrders
{
    public class PurchaseOrderDetailListItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate? OneRowTemplate { get; set; }
        public DataTemplate? TwoRowTemplate { get; set; }
        public DataTemplate? MediaTemplate { get; set; }
        public DataTemplate? EmptyMediaTemplate { get; set; }
        public DataTemplate? AddLineItemButtonTemplate { get; set; }
        public DataTemplate? AddMediaButtonTemplate { get; set; }
        public DataTemplate? NewMediaItemDataTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is PurchaseOrderDetailListItemDisplayModel content)
            {
                // Each case returns at once, so no break is needed. An enum member without a case
                // here reaches the OneRowTemplate fallback below without any error.
                switch (content.PurchaseOrderDetailListItemType)
                {
                    // The total shows as a single row, while each individual LineItem uses
                    // TwoRowTemplate.
                    case PurchaseOrderDetailListItemType.LineItemTotal:
                        return OneRowTemplate;
                    case PurchaseOrderDetailListItemType.LineItem:
                        return TwoRowTemplate;
                    case PurchaseOrderDetailListItemType.File:
                        return MediaTemplate;
                    case PurchaseOrderDetailListItemType.NoAttachedFileOrPhoto:
                        return EmptyMediaTemplate;
                    case PurchaseOrderDetailListItemType.AddNewLineItem:
                        return AddLineItemButtonTemplate;
                    case PurchaseOrderDetailListItemType.AddMediaButton:
                        return AddMediaButtonTemplate;
                    case PurchaseOrderDetailListItemType.NewMediaItem:
                        return NewMediaItemDataTemplate;
                }
            }

            // A non-detail item also lands here, so it renders like the line-item total.
            return OneRowTemplate;
        }
    }
}
