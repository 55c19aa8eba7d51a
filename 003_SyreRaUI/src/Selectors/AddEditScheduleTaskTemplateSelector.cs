/*
 * Chooses a cell template for user rows: a SelectableUserDisplayModel flagged IsEmpty gets
 * EmptyTemplate, and every other item, including objects of other types, falls through to
 * AssigneeTemplate.
 */
using SyreRa.UI.Entities.DisplayModels.Defaults;

namespace SyreRa.UI.Selectors
{
    public class AddEditScheduleTaskTemplateSelector : DataTemplateSelector
    {
        public DataTemplate? AssigneeTemplate { get; set; }
        public DataTemplate? EmptyTemplate { get; set; }


        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is SelectableUserDisplayModel content)
                if (content.IsEmpty)
                {
                    return EmptyTemplate;
                }

            return AssigneeTemplate;
        }
    }
}
