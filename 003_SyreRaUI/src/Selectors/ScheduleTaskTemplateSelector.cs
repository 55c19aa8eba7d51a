/*
 * Chooses a schedule task row template from the task's UserType, so Contractor, Partner and Client
 * rows each use their own template.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.UI.Entities.DisplayModels.Projects.ScheduleTasks;

namespace SyreRa.UI.Selectors
{
    public class ScheduleTaskTemplateSelector : DataTemplateSelector
    {
        public DataTemplate? ContractorTemplate { get; set; }
        public DataTemplate? PartnerTemplate { get; set; }
        public DataTemplate? ClientTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Other item types, and any UserType without a case below, return null, so such rows
            // get no template from this selector.
            if (item is not ScheduleTaskItemDisplayModel content)
                return null;

            switch (content.UserType)
            {
                case UserType.Contractor: return ContractorTemplate;
                case UserType.Partner: return PartnerTemplate;
                case UserType.Client: return ClientTemplate;
            }

            return null;
        }
    }
}
