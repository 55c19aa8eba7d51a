/*
 * Same shape as ClockOutOperationResult: day and week logged time plus a multiple time entries
 * flag, for switching.
 */
using SyreRa.Core.Entities.Responses;

namespace SyreRa.Core.Entities.Responses.TimeClock;

public class SwitchTimeEntryResponse : OperationResult
{

    public long LoggedTimeForTheDay { get; set; }

    public long LoggedTimeForTheWeek { get; set; }

    public bool WillCreateMultipleTimeEntries { get; set; }

}
