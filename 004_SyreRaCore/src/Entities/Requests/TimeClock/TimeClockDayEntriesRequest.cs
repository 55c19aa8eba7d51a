/*
 * Request for the time clock entries between StartDate and EndDate for the employees listed by ID.
 */
using SyreRa.Core.Entities.Requests;

namespace SyreRa.Core.Entities.Requests.TimeClock;

public class TimeClockDayEntriesRequest : BaseRequest
{
    public DateTime StartDate { get; set; }

    public DateTime EndDate { get; set; }

    public List<int> EmployeeIdList { get; set; }
}
