namespace SyreRa.Core.Entities.Responses.TimeClock;

public class ClockOutOperationResult
{
    public int ItemId { get; set; }

    public string ValidationErrorList { get; set; }

    public bool ValidationError { get; set; }

    public long LoggedTimeForTheDay { get; set; }

    public long LoggedTimeForTheWeek { get; set; }

    public bool WillClockOutResultInMultipleEntries { get; set; }
}
