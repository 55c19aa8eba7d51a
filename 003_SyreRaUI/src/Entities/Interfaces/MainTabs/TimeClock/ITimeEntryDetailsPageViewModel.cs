/*
 * Defines the detail view of one time entry. Clock-in, clock-out, date and totals arrive as
 * strings, with an indicator image beside each clock time, a change history list, and a map with
 * pins and a target span. Banners flag off-site and no-location entries, while other flags gate
 * editing, clocking out, manual-entry display and sync state.
 */
using SyreRa.Components.DisplayModels;
using SyreRa.UI.Entities.DisplayModels.TimeClock;
using Microsoft.Maui.Maps;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock
{
    public interface ITimeEntryDetailsPageViewModel : INavigatingViewModel
    {
        /// <summary>
        /// Activity, employee, entry type, note and project names are get-only here, so callers
        /// cannot change them through this contract.
        /// </summary>
        string ActivityName { get; }
        bool CanEditTimeEntry { get; set; }
        bool CanManageTimeClock { get; set; }
        ObservableRangeCollection<TimeEntryHistoryDisplayModel> ChangeHistoryList { get; set; }
        string ClockInDisplay { get; set; }
        string ClockInIndicatorImageSource { get; set; }
        ICommand ClockOut { get; }
        string ClockOutDisplay { get; set; }
        string ClockOutIndicatorImageSource { get; set; }
        string EmployeeName { get; }
        string EntryDateDisplay { get; set; }
        string EntryTypeName { get; }
        bool IsClockOutButtonVisible { get; set; }
        bool IsManualEntry { get; set; }
        MapSpan MoveMapTo { get; set; }
        ICommand NavigateToEditEntry { get; }
        string NoLocationTimeEntryBannerText { get; set; }
        string Note { get; }
        string OffSiteTimeEntryBannerText { get; set; }
        ObservableRangeCollection<CustomPinDisplayModel> Pins { get; set; }
        string ProjectName { get; }
        bool ShowClockInIndicatorImage { get; set; }
        bool ShowClockOutIndicatorImage { get; set; }
        bool ShowMap { get; set; }
        bool ShowNoLocationTimeEntryBanner { get; set; }
        bool ShowOffSiteTimeEntryBanner { get; set; }
        string TotalHoursDisplay { get; set; }
        string TotalLoggedHoursMapDisplay { get; }
        bool IsTimeEntrySynced { get; set; }
    }
}
