/*
 * Request that saves an edited time clock entry, with a reason for the change, whether an
 * overlapping entry should be adjusted, and an offline flag.
 */
using SyreRa.Core.Entities.Requests;
using SyreRa.Core.Entities.Responses.TimeClock;

namespace SyreRa.Core.Entities.Requests.TimeClock;

public class UdpateTimeClockEntryRequest : BaseRequest
{
    public TimeClockEntry CurrentEntry { get; set; }

    public string ReasonForChange { get; set; }

    public bool AdjustOverlappingEntry { get; set; }

    public bool DidUpdateTimeEntryOffline { get; set; }
}
