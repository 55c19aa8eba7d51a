/*
 * Defines the clock-out notes page: the project, activity and entry type shown beside an editable
 * note and a save command.
 */
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock
{
    public interface IClockOutNotesPageViewModel : INavigatingViewModel
    {
        ICommand SaveNotes { get; }
        string ProjectName { get; set; }
        string Activity { get; set; }
        string EntryType { get; set; }
        string NotesText { get; set; }
    }
}
