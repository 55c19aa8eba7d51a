using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks;

namespace SyreRa.UI.Pages.MainTabs.Projects.Schedule.NewScheduleTasks;

public partial class NewScheduleTaskDetailsPage : BaseAppPage<INewScheduleTaskDetailsPageViewModel>
{
    /// <summary>
    /// Binding context and navigation commands come from the BaseAppPage view model, not this
    /// constructor.
    /// </summary>
    public NewScheduleTaskDetailsPage()
    {
        // Must run first so the XAML card bindings exist before the page appears.
        InitializeComponent();
    }
}
