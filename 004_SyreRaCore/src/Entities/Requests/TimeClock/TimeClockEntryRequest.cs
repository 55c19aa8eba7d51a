using SyreRa.Core.Entities.Responses.TimeClock;

namespace SyreRa.Core.Entities.Requests.TimeClock;

public class TimeClockEntryRequest
{
    public TimeClockEntry CurrentEntry { get; set; }

    public bool DidUpdateEntryOffline { get; set; }
}
