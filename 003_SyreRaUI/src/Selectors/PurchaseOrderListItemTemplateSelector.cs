/*
 * Sets the row count of a purchase order list item: an empty SecondLabelText gives
 * TwoRowDisplayTemplate, and a non-empty one gives ThreeRowDisplayTemplate.
 */
using SyreRa.Core.Entities.Extensions;
using SyreRa.UI.Entities.DisplayModels.Projects.PurchaseOrders;

namespace SyreRa.UI.Selectors
{
    public class PurchaseOrderListItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate? TwoRowDisplayTemplate { get; set; }
        public DataTemplate? ThreeRowDisplayTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Items of any other type fail this check and get the three-row layout.
            if (item is PurchaseOrderListItemDisplayModel content &&
                content.SecondLabelText.IsEmpty())

                return TwoRowDisplayTemplate;
            else
                return ThreeRowDisplayTemplate;
        }
    }
}
