/*
 * Draws project rows with ProjectTemplate and switches to EmptyTemplate for entries flagged
 * IsBlankPlaceholder. Items that are not ProjectItemDisplayModel get a null template.
 */
using SyreRa.UI.Entities.DisplayModels.Projects;

namespace SyreRa.UI.Selectors
{
    public class ProjectTemplateSelector : DataTemplateSelector
    {
        public DataTemplate? ProjectTemplate { get; set; }
        public DataTemplate? EmptyTemplate { get; set; }


        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is not ProjectItemDisplayModel content)
            {
                return null;
            }

            return content.IsBlankPlaceholder ? EmptyTemplate : ProjectTemplate;

        }
    }
}
