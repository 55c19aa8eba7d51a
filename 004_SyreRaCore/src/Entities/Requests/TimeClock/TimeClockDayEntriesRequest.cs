namespace SyreRa.Core.Entities.Requests.TimeClock;

public class TimeClockDayEntriesRequest
{
    public DateTime StartDate { get; set; }

    public DateTime EndDate { get; set; }

    public List<int> EmployeeIdList { get; set; }
}
