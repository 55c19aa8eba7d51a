namespace SyreRa.Core.Entities.Responses.TimeClock;

public class EntryHistoryList
{
    public string HistoryList { get; set; }

    public bool IsManualEntry { get; set; }
}
