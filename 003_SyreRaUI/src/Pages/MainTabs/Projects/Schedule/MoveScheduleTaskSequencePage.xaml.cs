using SyreRa.Core.Entities.Constants;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule;

namespace SyreRa.UI.Pages.MainTabs.Projects.Schedule;

/// <summary>
/// Picks the task the edited schedule task moves below; Done returns to the task.
/// </summary>
public partial class MoveScheduleTaskSequencePage : BaseAppPage<IMoveScheduleTaskSequencePageViewModel>
{
    /// <summary>
    /// Opened through the keyed view-model factory: the key picks the view model of the screen
    /// that opened it.
    /// </summary>
    public MoveScheduleTaskSequencePage(ParentPageKey key)
    {
        SetPageKey(key);
        InitializeComponent();
    }
}
