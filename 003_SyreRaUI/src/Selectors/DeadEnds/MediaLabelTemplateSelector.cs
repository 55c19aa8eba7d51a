/*
 * Picks label cells: a SelectableItemDisplayModel marked IsEmpty gets EmptyTemplate, and every
 * other item, whether of that type or not, gets MediaLabelTemplate.
 */
using SyreRa.Components.DisplayModels;

namespace SyreRa.UI.Selectors.DeadEnds
{
    public class MediaLabelTemplateSelector : DataTemplateSelector
    {
        public DataTemplate? MediaLabelTemplate { get; set; }
        public DataTemplate? EmptyTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is SelectableItemDisplayModel content)
                if (content.IsEmpty)
                {
                    return EmptyTemplate;
                }

            return MediaLabelTemplate;
        }
    }
}
