namespace SyreRa.Core.Entities.Requests.TimeClock;

public class TimeClockEntryHistoryRequest
{
    public int TimeEntryId { get; set; }
}
