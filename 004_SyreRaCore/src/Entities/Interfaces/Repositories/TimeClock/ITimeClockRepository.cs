/*
 * Time clock reads (data, active users, day entries, entry details, change history) and clock-in,
 * clock-out and switch operations that each take an isOffline flag, plus methods to read and
 * process saved TimeClockQueueMessage items.
 */
using SyreRa.Core.Entities.Repository;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.TimeClock;

namespace SyreRa.Core.Entities.Interfaces.Repositories.TimeClock;

public interface ITimeClockRepository
{
    /// <summary>
    /// skipCallToService defaults to false, so a plain call does not skip the service.
    /// </summary>
    Task<TimeClockData> GetTimeClockData(bool skipCallToService = false);
    Task<List<TimeClockUser>> GetActiveTimeClockUsers();
    /// <summary>
    /// Entries are requested for a date range and a list of employee ids together.
    /// </summary>
    Task<TimeClockDayEntries> GetTimeClockDayEntries(DateTime startDate, DateTime endDate, List<int> employeeIdList);
    Task<TimeClockEntry?> GetTimeClockEntryDetails(int timeEntryId);
    Task<EntryHistoryList> GetTimeEntryChangeHistory(int entryId);
    /// <summary>
    /// The queued-message list is optional and defaults to null; it has the same type that
    /// GetSavedTimeClockQueuedMessages returns.
    /// </summary>
    Task<bool> IsTimeEntrySynced(TimeClockEntry entry, List<TimeClockQueueMessage> timeClockQueueMessages = null);
    Task<OperationResult> ClockInAsync(TimeClockEntry entry, bool isOffline);
    Task<ClockOutOperationResult> ClockOutAsync(TimeClockEntry entry, bool isOffline);
    Task<SwitchTimeEntryResponse> SwitchTimeEntryAsync(TimeClockEntry entryToClockOut, TimeClockEntry entryToSwitchTo, bool isOffline);
    Task<bool> ProcessQueueMessages();
    Task<List<TimeClockQueueMessage>> GetSavedTimeClockQueuedMessages();
}
