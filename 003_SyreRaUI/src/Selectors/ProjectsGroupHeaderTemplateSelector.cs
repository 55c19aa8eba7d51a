/*
 * Picks the project group header. A string-keyed Grouping whose key is "emptyheader", or a
 * ProjectItemDisplayModel flagged IsBlankPlaceholder, gets EmptyGroupTemplate, and everything else
 * gets ProjectsGroupTemplate.
 */
using SyreRa.UI.Entities.DisplayModels.Projects;
using MvvmHelpers;

namespace SyreRa.UI.Selectors
{
    public class ProjectsGroupHeaderTemplateSelector : DataTemplateSelector
    {
        public DataTemplate? ProjectsGroupTemplate { get; set; }
        public DataTemplate? EmptyGroupTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The string == comparison is ordinal and case-sensitive, so a key of "EmptyHeader"
            // still gets the normal header.
            if (item is Grouping<string, ProjectItemDisplayModel> content &&
                content.Key == "emptyheader"
                )
                return EmptyGroupTemplate;
            else if (item is ProjectItemDisplayModel contentItem &&
                contentItem.IsBlankPlaceholder)
                return EmptyGroupTemplate;
            else
                return ProjectsGroupTemplate;
        }
    }
}
