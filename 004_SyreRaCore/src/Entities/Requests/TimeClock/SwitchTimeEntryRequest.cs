/*
 * Request that clocks out one time entry and switches to another, and records whether the switch
 * happened offline.
 */
using SyreRa.Core.Entities.Requests;
using SyreRa.Core.Entities.Responses.TimeClock;

namespace SyreRa.Core.Entities.Requests.TimeClock;

public class SwitchTimeEntryRequest : BaseRequest
{
    public TimeClockEntry TimeEntryToClockOut { get; set; }

    public TimeClockEntry TimeEntryToSwitch { get; set; }

    public bool DidSwitchEntryOffline { get; set; }
}
