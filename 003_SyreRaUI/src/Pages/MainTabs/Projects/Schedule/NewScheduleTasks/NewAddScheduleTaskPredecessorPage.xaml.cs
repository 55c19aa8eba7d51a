using SyreRa.Core.Entities.Constants;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks;

namespace SyreRa.UI.Pages.MainTabs.Projects.Schedule.NewScheduleTasks;

/// <summary>
/// Lists the schedule's tasks to pick a new predecessor from; a pick opens the predecessor editor.
/// </summary>
public partial class NewAddScheduleTaskPredecessorPage : BaseAppPage<INewAddScheduleTaskPredecessorPageViewModel>
{
    /// <summary>
    /// Opened through the keyed view-model factory: the key picks the view model of the screen
    /// that opened it.
    /// </summary>
    public NewAddScheduleTaskPredecessorPage(ParentPageKey key)
    {
        SetPageKey(key);
        InitializeComponent();
    }
}
