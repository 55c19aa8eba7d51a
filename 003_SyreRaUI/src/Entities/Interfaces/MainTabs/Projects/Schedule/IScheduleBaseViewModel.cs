/*
 * Base contract shared by the schedule pages: title, subtitle, add permission, toolbar icon
 * sources, calendar icon visibility, and commands to add a task or open task details.
 */
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule
{
    public interface IScheduleBaseViewModel : INavigatingViewModel
    {
        string PageTitle { get; set; }
        string PageSubTitle { get; set; }
        bool CanAddScheduleTask { get; set; }
        string AddToolbarItemImageSource { get; set; }
        string CalendarToolbarItemImageSource { get; set; }
        string TaskListToolbarItemImageSource { get; set; }
        bool IsCalendarIconVisible { get; set; }
        ICommand NavigateToAddScheduleTask { get; }
        ICommand NavigateToScheduleTaskDetails { get; }
    }
}
