/*
 * Groups a history of TimeClockEntry items with a manual entry flag.
 */
namespace SyreRa.Core.Entities.Responses.TimeClock;

public class EntryHistoryList
{
    public bool IsManualEntry { get; set; }

    public List<TimeClockEntry> HistoryList { get; set; }
}
