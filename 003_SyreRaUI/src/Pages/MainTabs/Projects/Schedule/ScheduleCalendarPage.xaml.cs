/*
 * Page code-behind that passes IScheduleCalendarPageViewModel as the generic argument of
 * BaseAppPage.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule;

namespace SyreRa.UI.Pages.MainTabs.Projects.Schedule;

public sealed partial class ScheduleCalendarPage : BaseAppPage<IScheduleCalendarPageViewModel>
{
	public ScheduleCalendarPage()
	{
		// Loads the XAML markup, so the named elements exist before any later use.
		InitializeComponent();
	}
}
