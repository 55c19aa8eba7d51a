namespace SyreRa.Core.Entities.Responses.TimeClock;

public class TimeClockUser
{
    public int ItemId { get; set; }

    public string GMTOffset { get; set; }

    public string ObservesDST { get; set; }
}
