using SyreRa.Core.Entities.Constants;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks;

namespace SyreRa.UI.Pages.MainTabs.Projects.Schedule.NewScheduleTasks;

/// <summary>
/// Edits one predecessor link of a schedule task: its type, lag or lead and days; Done saves it.
/// </summary>
public partial class NewEditScheduleTaskPredecessorPage : BaseAppPage<INewEditScheduleTaskPredecessorPageViewModel>
{
    /// <summary>
    /// Opened through the keyed view-model factory: the key picks the view model of the screen
    /// that opened it.
    /// </summary>
    public NewEditScheduleTaskPredecessorPage(ParentPageKey key)
    {
        SetPageKey(key);
        InitializeComponent();
    }
}
