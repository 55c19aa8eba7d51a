/*
 * Request carrying the current time clock entry and a flag saying whether it was updated offline.
 */
using SyreRa.Core.Entities.Requests;
using SyreRa.Core.Entities.Responses.TimeClock;

namespace SyreRa.Core.Entities.Requests.TimeClock;

public class TimeClockEntryRequest : BaseRequest
{
    public TimeClockEntry CurrentEntry { get; set; }

    public bool DidUpdateEntryOffline { get; set; }
}
