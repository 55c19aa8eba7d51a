/*
 * Maps the rows of a contact's details list to templates by ItemType, after sending empty items,
 * or items that are not DefaultTwoRowDisplayModel, to EmptyTemplate.
 */
using SyreRa.UI.Entities.DisplayModels.Defaults;

namespace SyreRa.UI.Selectors
{
    public class ContactDetailsTemplateSelector : DataTemplateSelector
    {
        public DataTemplate? ActivityTemplate { get; set; }
        public DataTemplate? OpportunityTemplate { get; set; }
        public DataTemplate? EmptyTemplate { get; set; }
        public DataTemplate? ExtraBottomSpacingTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is not DefaultTwoRowDisplayModel content) return EmptyTemplate;

            if (content.IsEmpty)
            {
                return EmptyTemplate;
            }
            else
            {
                // Activities rows use ActivityTemplate. Opportunities rows use OpportunityTemplate
                // unless ItemId is -9999, which selects ExtraBottomSpacingTemplate. Any other
                // ItemType string returns null, and the matching is exact and case-sensitive.
                return content.ItemType switch
                {
                    "Activities" => ActivityTemplate,
                    "Opportunities" => content.ItemId != -9999 ? OpportunityTemplate : ExtraBottomSpacingTemplate,
                    _ => null,
                };
            }
        }
    }
}
