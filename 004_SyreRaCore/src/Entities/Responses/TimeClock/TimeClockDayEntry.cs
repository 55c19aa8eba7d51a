/*
 * Groups one day's entries with its total, an int in milliseconds: 8 hours is 28,800,000.
 */
namespace SyreRa.Core.Entities.Responses.TimeClock;

public class TimeClockDayEntry
{
    public List<TimeClockEntry> EntryList { get; set; }

    public DateTime EntryDate { get; set; }

    public int TimeTotalInMilliseconds { get; set; }
}
