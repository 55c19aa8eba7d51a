/*
 * Chooses a template for a new schedule task row from two values. The UserType picks the
 * Contractor, Partner or Client template, and a TaskItemDisplayStatus of Complete picks the
 * completed version of that template. It inherits ScheduleTaskDetailsTemplateSelector's template
 * properties but overrides the selection without calling the base, so this method never returns
 * those inherited templates.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.UI.Entities.DisplayModels.Projects.NewScheduleTasks;

namespace SyreRa.UI.Selectors.NewScheduleTasks
{
    public class NewScheduleTaskTemplateSelector : ScheduleTaskDetailsTemplateSelector
    {
        public DataTemplate? ContractorTemplate { get; set; }
        public DataTemplate? PartnerTemplate { get; set; }
        public DataTemplate? ClientTemplate { get; set; }
        public DataTemplate? CompletedClientTemplate { get; set; }
        public DataTemplate? CompletedContractorTemplate { get; set; }
        public DataTemplate? CompletedPartnerTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Other item types, and any UserType outside the three cases, return null.
            if (item is not NewScheduleTaskItemDisplayModel content) return null;

            switch (content.UserType)
            {
                case UserType.Contractor:
                    return content.TaskItemDisplayStatus == TaskItemDisplayStatus.Complete ? CompletedContractorTemplate : ContractorTemplate;
                case UserType.Partner:
                    return content.TaskItemDisplayStatus == TaskItemDisplayStatus.Complete ? CompletedPartnerTemplate : PartnerTemplate;
                case UserType.Client:
                    return content.TaskItemDisplayStatus == TaskItemDisplayStatus.Complete ? CompletedClientTemplate : ClientTemplate;
            }

            return null;
        }
    }
}
