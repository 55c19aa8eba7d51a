/*
 * Defines the main time clock model. It chooses between the clock-in and clock-out views and holds
 * the selected project, activity and entry type as selectable items. It reports logged time for
 * the current entry, the day and the week as text, and drives a map with pins, a target span and
 * the user's location. Switching entries goes through start, complete and cancel commands.
 */
using SyreRa.Components.DisplayModels;
using Microsoft.Maui.Maps;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock
{
    public interface INewTimeClockViewModel : INavigatingViewModel
    {
        ICommand CancelSwitch { get; }
        bool CanSwitchEntry { get; set; }
        ICommand ClockIn { get; }
        ICommand ClockOut { get; }
        ICommand CompleteSwitch { get; }
        bool HasRequiredData { get; set; }
        bool IsMapVisible { get; set; }
        bool IsMissingRequiredData { get; set; }
        bool IsNavigatingToProjects { get; set; }
        /// <summary>
        /// IsSelectedProjectChanged has no setter, so callers can read it but only the
        /// implementation decides its value.
        /// </summary>
        bool IsSelectedProjectChanged { get; }
        bool IsSwitchInProgress { get; set; }
        bool IsUserLocationVisible { get; set; }
        string LoggedTimeForCurrentEntry { get; set; }
        string LoggedTimeForTheDay { get; set; }
        string LoggedTimeForTheWeek { get; set; }
        MapSpan MoveMapTo { get; set; }
        ICommand NavigateToSelectablePage { get; }
        ICommand NotesClicked { get; }
        string NotesText { get; set; }
        ObservableRangeCollection<CustomPinDisplayModel> PinDisplayModels { get; }
        ICommand RequestUserLocationPermission { get; }
        SelectableItemDisplayModel SelectedActivity { get; set; }
        SelectableItemDisplayModel SelectedEntryType { get; set; }
        SelectableItemDisplayModel SelectedProject { get; set; }
        bool ShowClockInView { get; set; }
        bool ShowClockOutView { get; set; }
        /// <summary>
        /// ShowTimers is also get-only, unlike the clock-in and clock-out view flags.
        /// </summary>
        bool ShowTimers { get; }
        ICommand StartSwitch { get; }
    }
}
