namespace SyreRa.Core.Entities.Responses.TimeClock;

public class TimeClockUser
{
    public int ItemId { get; set; }

    public double GMTOffset { get; set; }

    public bool ObservesDST { get; set; }
}
