/*
 * Assigns templates to the mixed rows of a schedule task's details list, which all arrive as
 * DefaultTwoRowDisplayModel. Items of other types get EmptyTemplate.
 */
using SyreRa.UI.Entities.DisplayModels.Defaults;

namespace SyreRa.UI.Selectors
{
    public class ScheduleTaskDetailsTemplateSelector : DataTemplateSelector
    {
        public DataTemplate? PredecessorsTemplate { get; set; }
        public DataTemplate? AddPredecessorButtonTemplate { get; set; }
        public DataTemplate? AssigneeTemplate { get; set; }
        public DataTemplate? MediaTemplate { get; set; }
        public DataTemplate? EmptyTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is not DefaultTwoRowDisplayModel content) return EmptyTemplate;

            // The order sets the priority: IsEmpty beats IsAddButton, and IsAddButton beats
            // ItemType. Any ItemType other than "Assignees" or "Predecessors", compared
            // case-sensitively, becomes MediaTemplate.
            if (content.IsEmpty) return EmptyTemplate;
            else if (content.IsAddButton)
                return AddPredecessorButtonTemplate;
            else if (content.ItemType == "Assignees")
                return AssigneeTemplate;
            else if (content.ItemType == "Predecessors")
                return PredecessorsTemplate;
            else
                return MediaTemplate;
        }
    }
}
