/*
 * Agenda entries whose ScheduleCalendarItemDisplayModel reports a PercentComplete of exactly 100
 * use CompletedScheduleTaskTemplate. Partly done tasks, such as one at 99, and items of any other
 * type use IncompleteScheduleTaskTemplate.
 */
using SyreRa.UI.Entities.DisplayModels.Projects.ScheduleTasks;

namespace SyreRa.UI.Selectors
{
    public class ScheduleCalendarAgendaViewTemplateSelector : DataTemplateSelector
    {
        public DataTemplate? CompletedScheduleTaskTemplate { get; set; }
        public DataTemplate? IncompleteScheduleTaskTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is ScheduleCalendarItemDisplayModel content &&
                content.PercentComplete == 100)
                return CompletedScheduleTaskTemplate;
            else
                return IncompleteScheduleTaskTemplate;
        }
    }
}
