/*
 * Picks the row template for a bid conversation from HasConversation: true gives
 * RecentConversationTemplate and false gives NoReponseTemplate.
 */
using SyreRa.UI.Entities.DisplayModels.Communications;

namespace SyreRa.UI.Selectors
{
    public class BidConversationsTemplateSelector : DataTemplateSelector
    {
        public DataTemplate? RecentConversationTemplate { get; set; }
        public DataTemplate? NoReponseTemplate { get; set; }


        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Items that are not BidConversationDisplayModel get no template here and return null.
            if (item is not BidConversationDisplayModel content) return null;

            return content.HasConversation ? RecentConversationTemplate : NoReponseTemplate;

        }
    }
}
