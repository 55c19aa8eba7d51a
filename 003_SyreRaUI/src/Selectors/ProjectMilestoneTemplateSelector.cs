/*
 * Uses FullMilestoneTemplate when a ProjectMilestoneDisplayModel has IsFullProgressSectionVisible
 * set, and PartialMilestoneTemplate when it does not.
 */
using SyreRa.UI.Entities.DisplayModels.Projects;

namespace SyreRa.UI.Selectors
{
    public class ProjectMilestoneTemplateSelector : DataTemplateSelector
    {
        public DataTemplate? FullMilestoneTemplate { get; set; }
        public DataTemplate? PartialMilestoneTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // An item of another type gets the partial layout rather than null.
            if (item is not ProjectMilestoneDisplayModel content) return PartialMilestoneTemplate;

            return content.IsFullProgressSectionVisible ? FullMilestoneTemplate : PartialMilestoneTemplate;
        }
    }
}
