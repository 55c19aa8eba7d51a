/*
 * Time clock service calls: clock in, clock out, switch and update entries, each with an offline
 * flag defaulting to false, and reads that return raw strings where ITimeClockRepository returns
 * typed results.
 */
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.TimeClock;

namespace SyreRa.Core.Entities.Interfaces.Services;

public interface ITimeClockService
{
    Task<OperationResult> ClockIn(TimeClockEntry entry, bool isClockedInOffline = false);
    Task<ClockOutOperationResult> ClockOut(TimeClockEntry entry, bool isClockedOutOffline = false);
    Task<string> GetActiveTimeClockUsers();
    Task<string> GetTimeClockData();
    Task<string> GetTimeClockDayEntries(DateTime startDate, DateTime endDate, List<int> employeeIdList);
    Task<string> GetTimeClockEntryDetails(int timeEntryId);
    Task<string> GetTimeEntryChangeHistory(int entryId);
    /// <summary>
    /// Takes the entry being clocked out and the entry to switch to, in that order.
    /// </summary>
    Task<SwitchTimeEntryResponse> SwitchTimeEntry(TimeClockEntry entryToClockOut, TimeClockEntry entryToSwitch, bool didUpdateOffline = false);
    /// <summary>
    /// Also takes a reason for the change and whether other entries should be adjusted.
    /// </summary>
    Task<OperationResult> UpdateTimeClockEntry(TimeClockEntry entry, string reasonForChange, bool shouldAdjustOtherEntries, bool didUpdateOffline = false);
}
