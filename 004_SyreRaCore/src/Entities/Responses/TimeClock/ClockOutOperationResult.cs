/*
 * Adds to OperationResult the day and week logged time after clock out, and a multiple entries
 * flag.
 */
using SyreRa.Core.Entities.Responses;

namespace SyreRa.Core.Entities.Responses.TimeClock;

public class ClockOutOperationResult : OperationResult
{

    public long LoggedTimeForTheDay { get; set; }

    public long LoggedTimeForTheWeek { get; set; }

    public bool WillClockOutResultInMultipleEntries { get; set; }

}
