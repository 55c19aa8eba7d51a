/*
 * Sets the style of predecessor rows for a new schedule task: a PercentComplete of exactly 100
 * selects CompletedPredecessorTemplate, and any other value selects PredecessorTemplate.
 */
using SyreRa.UI.Entities.DisplayModels.Projects.NewScheduleTasks;

namespace SyreRa.UI.Selectors.NewScheduleTasks
{
    public class NewScheduleTaskPredecessorTemplateSelector : DataTemplateSelector
    {
        public DataTemplate? PredecessorTemplate { get; set; }
        public DataTemplate? CompletedPredecessorTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Items of other types return null.
            if (item is not ScheduleTaskPredecessorListItemDisplayModel content) return null;

            return content.PercentComplete == 100 ? CompletedPredecessorTemplate : PredecessorTemplate;
        }
    }
}
