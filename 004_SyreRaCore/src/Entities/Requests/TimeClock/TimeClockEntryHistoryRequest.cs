/*
 * Request for the change history of one time clock entry, named by TimeEntryId.
 */
using SyreRa.Core.Entities.Requests;

namespace SyreRa.Core.Entities.Requests.TimeClock;

public class TimeClockEntryHistoryRequest : BaseRequest
{
    public int TimeEntryId { get; set; }
}
