using SyreRa.Core.Entities.Constants;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks;

namespace SyreRa.UI.Pages.MainTabs.Projects.Schedule.NewScheduleTasks;

public partial class NewScheduleTaskDetailsPage : BaseAppPage<INewScheduleTaskDetailsPageViewModel>
{
    /// <summary>
    /// Binding context and navigation commands come from the BaseAppPage view model, not this
    /// constructor; the key picks the view model of the screen that opened the page.
    /// </summary>
    public NewScheduleTaskDetailsPage(ParentPageKey key)
    {
        SetPageKey(key);
        // Must run first so the XAML card bindings exist before the page appears.
        InitializeComponent();
    }
}
