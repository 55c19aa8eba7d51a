namespace SyreRa.Core.Entities.Responses.TimeClock;

public class TimeClockDayEntries
{
    public string EntryDayList { get; set; }
}
