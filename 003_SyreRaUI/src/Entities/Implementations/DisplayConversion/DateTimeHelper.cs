/*
 * Formats elapsed time for a time clock as "H:MM" strings, where the hour count includes whole
 * days. Each public method builds a TimeSpan from dates or milliseconds and rounds it with
 * RoundTimeSpanToNearestMinute. All of them except the TimeSpan variant then pass the result
 * through GetFormattedString. That variant returns the rounded span with its seconds removed.
 */
using SyreRa.UI.Entities.Interfaces.DisplayConversion;

namespace SyreRa.UI.Entities.Implementations.DisplayConversion
{
    public class DateTimeHelper : IDateTimeHelper
    {
        public string GetLoggedTimeClockFormattedHoursHoursAndMinutes(DateTime startDateUtc)
        {
            var endDateUtc = DateTime.UtcNow;
            var formattedTime = GetTimeClockFormattedHoursAndMinutes(startDateUtc, endDateUtc);

            // A span of 30 seconds or less formats as "0:00"; this entry point shows that as
            // "00:00", while other results keep a single-digit hour such as "1:05".
            if (formattedTime.Equals("0:00"))
            {
                formattedTime = "00:00";
            }

            return formattedTime;
        }

        public string GetTimeClockFormattedHoursAndMinutes(DateTime startDate, DateTime endDate)
        {
            var timeSpan = RoundTimeSpanToNearestMinute(endDate.Subtract(startDate));
            return GetFormattedString(timeSpan);
        }

        public string GetTimeClockFormattedHoursAndMinutes(long numberOfMilliseconds)
        {
            var timeSpan = RoundTimeSpanToNearestMinute(TimeSpan.FromMilliseconds(numberOfMilliseconds));
            return GetFormattedString(timeSpan);
        }

        public string GetTimeClockFormattedHoursAndMinutes(long numberOfMilliseconds, DateTime startDateUtc, long actualGmtOffset)
        {
            // Calculate for clock in values
            var endDateUtc = DateTime.UtcNow;
            var endDateLocal = endDateUtc.AddMilliseconds(actualGmtOffset);
            var startDateLocal = startDateUtc.AddMilliseconds(actualGmtOffset);

            // The offset is in milliseconds; if the start and the current time fall on different
            // local days of the year, no total is computed and "--:--" is shown.
            if (endDateLocal.DayOfYear != startDateLocal.DayOfYear)
            {
                return "--:--";
            }

            var timeSpan = endDateUtc.Subtract(startDateUtc);
            var recordedTimeSpan = TimeSpan.FromMilliseconds(numberOfMilliseconds);
            // The time since clock-in is added to the previously recorded milliseconds before
            // rounding: 45:00 recorded plus 20:40 running gives 65:40, which rounds to 66:00 and
            // shows as "1:06".
            var roundedTimeSpan = RoundTimeSpanToNearestMinute(timeSpan.Add(recordedTimeSpan));
            
            return GetFormattedString(roundedTimeSpan);
        }

        public TimeSpan GetTimeClockFormattedHoursAndMinutesTimeSpan(DateTime startDate, DateTime endDate)
        {
            var roundedTimeSpan = RoundTimeSpanToNearestMinute(endDate.Subtract(startDate));
            var minutes = roundedTimeSpan.Minutes;
            var hours = (roundedTimeSpan.Days * 24) + roundedTimeSpan.Hours;
            // Rebuilding from hours and minutes drops whatever remains after rounding: 2:10:45.5
            // rounds to 2:11:00.5 and is returned as exactly 2:11:00.
            return TimeSpan.FromHours(hours) + TimeSpan.FromMinutes(minutes);
        }

        private static string GetFormattedString(TimeSpan timeSpan)
        {
            var minutes = timeSpan.Minutes;
            // Days are folded into the hour count, so 1 day, 3 hours and 5 minutes gives "27:05".
            var hours = (timeSpan.Days * 24) + timeSpan.Hours;
            return $"{hours:D1}:{minutes:00}";
        }
        
        private static TimeSpan RoundTimeSpanToNearestMinute(TimeSpan timeSpan)
        {
            // Only whole seconds decide the rounding. Above 30 rounds up (1:02:45 becomes
            // 1:03:00), and 30 or fewer are dropped (1:02:30 becomes 1:02:00). A negative span has
            // negative Seconds, so it always takes the subtracting branch and moves toward zero.
            return timeSpan.Seconds > 30
                ? timeSpan.Add(TimeSpan.FromSeconds(60 - timeSpan.Seconds))
                : timeSpan.Subtract(TimeSpan.FromSeconds(timeSpan.Seconds));
        }
    }
}
