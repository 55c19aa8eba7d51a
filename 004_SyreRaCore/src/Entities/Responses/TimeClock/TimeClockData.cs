namespace SyreRa.Core.Entities.Responses.TimeClock;

public class TimeClockData
{
    public long LoggedTimeForTheDay { get; set; }

    public long LoggedTimeForTheWeek { get; set; }

    public long ActualGMTOffSetMilliSeconds { get; set; }

    public TimeClockEntry CurrentEntry { get; set; }

    public string Activities { get; set; }

    public string EntryTypes { get; set; }

    public string Projects { get; set; }
}
