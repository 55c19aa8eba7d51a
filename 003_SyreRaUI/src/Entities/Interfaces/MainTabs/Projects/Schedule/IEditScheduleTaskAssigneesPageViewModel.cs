/*
 * Search page contract for editing a schedule task's assignees. It holds users grouped under
 * string keys, a done button with settable text and visibility, an empty-state flag, and commands
 * to select an assignee or return.
 */
using SyreRa.UI.Entities.DisplayModels.Defaults;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule
{
    public interface IEditScheduleTaskAssigneesPageViewModel : ISyreRaSearchViewModel
    {
        string DoneToolBarItemText { get; set; }
        bool IsDoneToolBarItemVisible { get; set; }
        ObservableRangeCollection<Grouping<string, SelectableUserDisplayModel>> AssignableUserList { get; set; }
        ICommand AssigneeSelected { get; }
        ICommand PopoutToEditSchedule { get; }
        bool ShowNoAssigneesScreen { get; set; }
    }
}
