/*
 * Comment date groups get NormalTemplate. Groups keyed DateTime.MaxValue, and any item that is not
 * a Grouping<DateTime, Comment>, get InvisibleTemplate instead.
 */
using SyreRa.Core.Entities.Responses.Comments;
using MvvmHelpers;

namespace SyreRa.UI.Selectors
{
    public class ConversationGroupHeaderTemplateSelector : DataTemplateSelector
    {
        public DataTemplate? InvisibleTemplate { get; set; }
        public DataTemplate? NormalTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is Grouping<DateTime, Comment> content &&
                content.Key != DateTime.MaxValue)
                return NormalTemplate;
            else
                return InvisibleTemplate;
        }
    }
}
