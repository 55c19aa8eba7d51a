using SyreRa.Components.DataEntry.ViewModels;
using SyreRa.UI.Entities.Interfaces.Mediators;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks;
using SyreRa.UI.ViewModels.Base;
using Components.Popups.TaskPopups;

namespace SyreRa.UI.Pages.MainTabs.Projects.Schedule.NewScheduleTasks;

public partial class NewScheduleTaskDetailsPage : BaseAppPage<INewScheduleTaskDetailsPageViewModel>
{
}
