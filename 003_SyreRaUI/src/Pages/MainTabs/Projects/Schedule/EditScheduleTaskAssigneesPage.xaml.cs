using SyreRa.Core.Entities.Constants;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule;

namespace SyreRa.UI.Pages.MainTabs.Projects.Schedule;

/// <summary>
/// Picks a schedule task's assignees from the assignable users; Done hands them back to the task.
/// </summary>
public partial class EditScheduleTaskAssigneesPage : BaseAppPage<IEditScheduleTaskAssigneesPageViewModel>
{
    /// <summary>
    /// Opened through the keyed view-model factory: the key picks the view model of the screen
    /// that opened it.
    /// </summary>
    public EditScheduleTaskAssigneesPage(ParentPageKey key)
    {
        SetPageKey(key);
        InitializeComponent();
    }
}
