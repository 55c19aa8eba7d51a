/*
 * Sends time clock actions to the server's "TimeEntry" controller: clocking in, clocking out,
 * switching entries and editing an entry. It also reads time clock data from that controller.
 * Writes carry a flag telling the server whether the change was made offline. Clock in, clock out
 * and switch use the helper's longest timeout, while the edit uses the normal one. Reads return
 * raw response strings for callers to parse. Only the change-history read catches failures.
 */
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests;
using SyreRa.Core.Entities.Requests.TimeClock;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.TimeClock;

namespace SyreRa.Core.Services;

public class TimeClockService : ServiceBase, ITimeClockService
{
    private readonly IAnalyticsService _analyticsService;
    private readonly IHttpHelper _httpHelper;

    public TimeClockService(IAnalyticsService analyticsService, IHttpHelper httpHelper)
    {
        _analyticsService = analyticsService;
        _httpHelper = httpHelper;
    }

    protected override string ControllerName => "TimeEntry";

    /// <summary>
    /// The flag is sent as DidUpdateEntryOffline and defaults to false.
    /// </summary>
    public async Task<OperationResult> ClockIn(TimeClockEntry entry, bool isClockedInOffline = false)
    {
        var request = _httpHelper.GetBaseRequest<TimeClockEntryRequest>();
        request.CurrentEntry = entry;
        request.DidUpdateEntryOffline = isClockedInOffline;
        return await _httpHelper.SendRequestWithMaxTimeOut<OperationResult, TimeClockEntryRequest>(request, $"{ControllerName}/ClockIn");
    }

    /// <summary>
    /// Clock-out returns its own result type instead of the plain OperationResult that clock-in
    /// returns.
    /// </summary>
    public async Task<ClockOutOperationResult> ClockOut(TimeClockEntry entry, bool isClockedOutOffline = false)
    {
        var request = _httpHelper.GetBaseRequest<TimeClockEntryRequest>();
        request.CurrentEntry = entry;
        request.DidUpdateEntryOffline = isClockedOutOffline;
        return await _httpHelper.SendRequestWithMaxTimeOut<ClockOutOperationResult, TimeClockEntryRequest>(request, $"{ControllerName}/ClockOut");
    }

    /// <summary>
    /// This uses the untyped SendRequest overload with just the base request, and the body comes
    /// back as a string.
    /// </summary>
    public async Task<string> GetActiveTimeClockUsers()
    {
        var request = _httpHelper.GetBaseRequest<BaseRequest>();
        return (await _httpHelper.SendRequest(request, $"{ControllerName}/GetActiveTimeClockUsers"))!;
    }

    public async Task<string> GetTimeClockData()
    {
        var request = _httpHelper.GetBaseRequest<BaseRequest>();
        return (await _httpHelper.SendRequest(request, $"{ControllerName}/GetTimeClockData"))!;
    }

    /// <summary>
    /// The date range and employee ids are passed through as given, with no checks here.
    /// </summary>
    public async Task<string> GetTimeClockDayEntries(DateTime startDate, DateTime endDate, List<int> employeeIdList)
    {
        var request = _httpHelper.GetBaseRequest<TimeClockDayEntriesRequest>();
        request.StartDate = startDate;
        request.EndDate = endDate;
        request.EmployeeIdList = employeeIdList;
        return (await _httpHelper.SendRequest(request, $"{ControllerName}/GetTimeEntries"))!;
    }

    public async Task<string> GetTimeClockEntryDetails(int timeEntryId)
    {
        var request = _httpHelper.GetBaseRequest<TimeClockEntryHistoryRequest>();
        request.TimeEntryId = timeEntryId;
        return (await _httpHelper.SendRequest(request, $"{ControllerName}/GetTimeClockEntryDetails"))!;
    }

    public async Task<string> GetTimeEntryChangeHistory(int entryId)
    {
        try
        {
            var request = _httpHelper.GetBaseRequest<TimeClockEntryHistoryRequest>();
            request.TimeEntryId = entryId;
            return (await _httpHelper.SendRequest(request, $"{ControllerName}/GetTimeEntryChangeHistory"))!;
        }
        catch (Exception ex)
        {
            // Filtering is by message text. A message containing "InternalServerError" is logged
            // and the method returns null, while any other failure, such as a timeout, is rethrown
            // to the caller.
            if (!ex.Message.Contains("InternalServerError"))
                throw;

            _analyticsService.LogException(ex);
        }

        // This is reached only after such a server error has been logged.
        return null;
    }

    /// <summary>
    /// Both the entry to clock out and the entry to switch to travel in one request, along with the
    /// offline flag.
    /// </summary>
    public async Task<SwitchTimeEntryResponse> SwitchTimeEntry(TimeClockEntry entryToClockOut, TimeClockEntry entryToSwitch, bool didUpdateOffline)
    {
        var request = _httpHelper.GetBaseRequest<SwitchTimeEntryRequest>();
        request.TimeEntryToClockOut = entryToClockOut;
        request.TimeEntryToSwitch = entryToSwitch;
        request.DidSwitchEntryOffline = didUpdateOffline;
        return await _httpHelper.SendRequestWithMaxTimeOut<SwitchTimeEntryResponse, SwitchTimeEntryRequest>(request, $"{ControllerName}/SwitchTimeEntry");
    }

    /// <summary>
    /// reasonForChange is sent as given, and shouldAdjustOtherEntries becomes
    /// AdjustOverlappingEntry. Unlike the other writes, this call uses the normal timeout.
    /// </summary>
    public async Task<OperationResult> UpdateTimeClockEntry(TimeClockEntry entry, string reasonForChange, bool shouldAdjustOtherEntries, bool didUpdateOffline = false)
    {
        var request = _httpHelper.GetBaseRequest<UdpateTimeClockEntryRequest>();
        request.CurrentEntry = entry;
        request.ReasonForChange = reasonForChange;
        request.AdjustOverlappingEntry = shouldAdjustOtherEntries;
        request.DidUpdateTimeEntryOffline = didUpdateOffline;
        return await _httpHelper.SendRequest<OperationResult, UdpateTimeClockEntryRequest>(request, $"{ControllerName}/UpdateTimeClockEntry");
    }
}
