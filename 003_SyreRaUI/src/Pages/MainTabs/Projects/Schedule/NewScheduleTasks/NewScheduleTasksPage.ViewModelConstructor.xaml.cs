/*
 * Builds a compiled-XAML page whose view model is injected through the constructor and handed to
 * the generic base page.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks;
using Microsoft.Maui.Controls.Xaml;

namespace SyreRa.UI.Pages.MainTabs.Projects.Schedule.NewScheduleTasks;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class NewScheduleTasksPage : BaseAppPage<INewScheduleTasksPageViewModel>
{
	public NewScheduleTasksPage(INewScheduleTasksPageViewModel viewModel) : base(viewModel)
	{
		// Runs after the base constructor has received the view model, then creates the controls
		// declared in the page's XAML.
		InitializeComponent();
	}
}
