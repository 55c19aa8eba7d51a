/*
 * Formats time clock durations as hours-and-minutes text from a start and end, a millisecond
 * count, or logged time with a UTC start and GMT offset. One method uses a UTC start alone, and
 * another returns the raw TimeSpan for a start and end.
 */
using System;

namespace SyreRa.UI.Entities.Interfaces.DisplayConversion
{
    public interface IDateTimeHelper
    {
        string GetLoggedTimeClockFormattedHoursHoursAndMinutes(DateTime startDateUtc);
        string GetTimeClockFormattedHoursAndMinutes(DateTime startDate, DateTime endDate);
        string GetTimeClockFormattedHoursAndMinutes(long numberOfMilliseconds);
        string GetTimeClockFormattedHoursAndMinutes(long loggedTime, DateTime startDateUtc, long actualGmtOffset);
        TimeSpan GetTimeClockFormattedHoursAndMinutesTimeSpan(DateTime startDate, DateTime endDate);
    }
}
