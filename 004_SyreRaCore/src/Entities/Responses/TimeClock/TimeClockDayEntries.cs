/*
 * Holds days of time entries; the list starts empty rather than null.
 */
namespace SyreRa.Core.Entities.Responses.TimeClock;

public class TimeClockDayEntries
{
    public List<TimeClockDayEntry> EntryDayList { get; set; } = [];
}
