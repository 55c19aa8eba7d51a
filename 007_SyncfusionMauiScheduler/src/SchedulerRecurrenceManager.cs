/*
 * Turns a recurrence rule string into occurrence start times. GetDateTimeOccurrences parses the
 * rule into an upper-cased key/value map, then walks periods of the rule's frequency from the
 * pattern's start. For each period it asks GetPeriodDates for the candidate dates (GetMonthDates
 * for monthly and yearly rules) and GetPeriodStart for where that period begins. The walk stops at
 * the count, the until date or the end bound. GetPatternAppointment finds the series appointment
 * an occurrence belongs to, and RecurrenceHelperEngine turns an UNTIL value into a date.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Reads recurrence rules (FREQ=DAILY|WEEKLY|MONTHLY|YEARLY with INTERVAL, COUNT, UNTIL, BYDAY,
    /// BYMONTHDAY, BYMONTH and BYSETPOS) and gives the dates they produce.
    /// </summary>
    internal static class SchedulerRecurrenceManager
    {
        /// <summary>
        /// Keys are upper-case two-letter codes; the rule text is upper-cased before any lookup.
        /// </summary>
        private static readonly Dictionary<string, DayOfWeek> WeekDays = new Dictionary<string, DayOfWeek>()
        {
            { "SU", DayOfWeek.Sunday }, { "MO", DayOfWeek.Monday }, { "TU", DayOfWeek.Tuesday }, { "WE", DayOfWeek.Wednesday },
            { "TH", DayOfWeek.Thursday }, { "FR", DayOfWeek.Friday }, { "SA", DayOfWeek.Saturday },
        };

        /// <summary>
        /// Gets the pattern appointment of an occurrence or changed occurrence: the appointment
        /// whose id is the occurrence's recurrence id, or its own id.
        /// </summary>
        internal static object? GetPatternAppointment(SfScheduler scheduler, SchedulerAppointment appointment)
        {
            // A changed occurrence points to its series through RecurrenceId; any other
            // appointment is looked up by its own Id.
            var patternId = appointment.Type == SchedulerAppointmentType.ChangedOccurrence ? appointment.RecurrenceId : appointment.Id;
            // Only an appointment with a non-empty rule qualifies. The first match wins, and null
            // is returned when there is no match or no appointment list.
            return scheduler.GetAppointments()?.FirstOrDefault(app => app.Id != null && app.Id.Equals(patternId) && !string.IsNullOrEmpty(app.RecurrenceRule));
        }

        /// <summary>
        /// Gets the start times the rule produces from the pattern's start, within the range where
        /// one is given, and up to the end date where one is given.
        /// </summary>
        internal static List<DateTime> GetDateTimeOccurrences(string? recurrenceRule, DateTime startDate, DateTime? rangeStart, DateTime? rangeEnd, DateTime? endDate, DayOfWeek firstDayOfWeek)
        {
            var occurrences = new List<DateTime>();
            if (string.IsNullOrEmpty(recurrenceRule))
            {
                return occurrences;
            }

            // Splits on ';' and then on the first '=' only, drops parts that have no '=', and
            // trims and upper-cases both sides. A key given twice makes ToDictionary throw.
            var rule = recurrenceRule.Split(';', StringSplitOptions.RemoveEmptyEntries)
                .Select(part => part.Split('=', 2))
                .Where(pair => pair.Length == 2)
                .ToDictionary(pair => pair[0].Trim().ToUpperInvariant(), pair => pair[1].Trim().ToUpperInvariant());
            // A rule without FREQ produces nothing.
            if (!rule.TryGetValue("FREQ", out var frequency))
            {
                return occurrences;
            }

            // INTERVAL falls back to 1 when it is missing, not a number, or zero or less.
            var interval = rule.TryGetValue("INTERVAL", out var intervalText) && int.TryParse(intervalText, out var intervalValue) && intervalValue > 0 ? intervalValue : 1;
            // A COUNT of 0 stops the walk before the first date is produced.
            int? count = rule.TryGetValue("COUNT", out var countText) && int.TryParse(countText, out var countValue) ? countValue : null;
            // An unreadable UNTIL becomes DateTime.MaxValue and so never stops the walk.
            DateTime? until = rule.TryGetValue("UNTIL", out var untilText) ? RecurrenceHelperEngine.GetUntilDate(untilText) : null;
            var byDays = rule.TryGetValue("BYDAY", out var byDayText) ? byDayText.Split(',') : Array.Empty<string>();
            // Only a single number is read; a list such as "1,15" fails to parse and falls back to
            // the start date's day.
            var byMonthDay = rule.TryGetValue("BYMONTHDAY", out var monthDayText) && int.TryParse(monthDayText, out var monthDay) ? monthDay : startDate.Day;
            var byMonth = rule.TryGetValue("BYMONTH", out var monthText) && int.TryParse(monthText, out var month) ? month : startDate.Month;
            int? bySetPosition = rule.TryGetValue("BYSETPOS", out var setPosText) && int.TryParse(setPosText, out var setPos) ? setPos : null;
            // The bound is the earliest of the range end, the end date and the until date; with
            // none of these it is one year short of DateTime.MaxValue.
            var end = new[] { rangeEnd, endDate, until }.Where(date => date != null).Select(date => date!.Value).DefaultIfEmpty(DateTime.MaxValue.AddYears(-1)).Min();
            // Counts every occurrence from the series start, including those before rangeStart, so
            // COUNT applies to the whole series and not to the range.
            var produced = 0;

            // Each period (day, week, month or year) gives its dates in order; the loop stops at
            // the count, the until date or the end of the range.
            for (var period = 0; ; period += interval)
            {
                var dates = GetPeriodDates(frequency, startDate, period, byDays, byMonthDay, byMonth, bySetPosition, firstDayOfWeek);
                // Stops on an unknown frequency, on a date overflow (null), or once a period
                // begins after the bound.
                if (dates == null || GetPeriodStart(frequency, startDate, period) > end)
                {
                    break;
                }

                // Drops candidates earlier than the pattern start, such as the days before the
                // start in its own week or month.
                foreach (var date in dates.Where(date => date >= startDate))
                {
                    // Until is compared by date, so an occurrence later on the until day still
                    // counts.
                    if ((count != null && produced >= count) || (until != null && date.Date > until.Value.Date) || date > end)
                    {
                        return occurrences;
                    }

                    produced++;
                    // The occurrence is counted even when it is not added because it falls before
                    // rangeStart.
                    if (rangeStart == null || date >= rangeStart)
                    {
                        occurrences.Add(date);
                    }
                }
            }

            return occurrences;
        }

        private static List<DateTime>? GetPeriodDates(string frequency, DateTime startDate, int period, string[] byDays, int byMonthDay, int byMonth, int? bySetPosition, DayOfWeek firstDayOfWeek)
        {
            try
            {
                switch (frequency)
                {
                    case "DAILY":
                        // Daily periods keep the start's time of day because they are offsets of
                        // the full start DateTime.
                        return new List<DateTime>() { startDate.AddDays(period) };
                    case "WEEKLY":
                        {
                            // Steps back to the first day of the start's week. A Wednesday start
                            // with Monday first goes back (3-1+7)%7 = 2 days; a Sunday start goes
                            // back 6.
                            var weekStart = startDate.Date.AddDays(-(((int)startDate.DayOfWeek - (int)firstDayOfWeek + 7) % 7)).AddDays(7 * period);
                            // Only exact two-letter codes count here, so a positioned value such
                            // as 2MO is dropped; when nothing is recognised, the week yields no
                            // dates.
                            var days = byDays.Length > 0 ? byDays.Where(WeekDays.ContainsKey).Select(day => WeekDays[day]).ToList() : new List<DayOfWeek>() { startDate.DayOfWeek };
                            return Enumerable.Range(0, 7).Select(offset => weekStart.AddDays(offset)).Where(date => days.Contains(date.DayOfWeek))
                                .Select(date => date + startDate.TimeOfDay).ToList();
                        }

                    case "MONTHLY":
                        {
                            // Monthly periods count whole months from the first of the start's
                            // month.
                            var monthStart = new DateTime(startDate.Year, startDate.Month, 1).AddMonths(period);
                            return GetMonthDates(monthStart, byDays, byMonthDay, bySetPosition).Select(date => date + startDate.TimeOfDay).ToList();
                        }

                    case "YEARLY":
                        {
                            // Every year uses the same month. A BYMONTH outside 1–12 throws, is
                            // caught below, and ends the series with no dates.
                            var monthStart = new DateTime(startDate.Year + period, byMonth, 1);
                            return GetMonthDates(monthStart, byDays, byMonthDay, bySetPosition).Select(date => date + startDate.TimeOfDay).ToList();
                        }

                    default:
                        // Null tells the caller to stop walking.
                        return null;
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                // The dates have run past the calendar's last year.
                return null;
            }
        }

        private static DateTime GetPeriodStart(string frequency, DateTime startDate, int period)
        {
            try
            {
                switch (frequency)
                {
                    case "DAILY":
                        return startDate.Date.AddDays(period);
                    case "WEEKLY":
                        // The week in GetPeriodDates can begin up to six days before the start
                        // plus 7×period, so subtracting 6 keeps this value at or before that
                        // week's first day.
                        return startDate.Date.AddDays((7 * period) - 6);
                    case "MONTHLY":
                        return new DateTime(startDate.Year, startDate.Month, 1).AddMonths(period);
                    default:
                        // Covers YEARLY. An unknown frequency never arrives here, because the
                        // caller has already stopped on GetPeriodDates returning null.
                        return new DateTime(startDate.Year, 1, 1).AddYears(period);
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                // A start past the calendar's end always lies beyond the bound, so the walk stops.
                return DateTime.MaxValue;
            }
        }

        private static IEnumerable<DateTime> GetMonthDates(DateTime monthStart, string[] byDays, int byMonthDay, int? bySetPosition)
        {
            // Used both for the month-day check and to list every day of the month.
            var daysInMonth = DateTime.DaysInMonth(monthStart.Year, monthStart.Month);
            if (byDays.Length == 0)
            {
                // A month without that day (the 31st in April) gives no date.
                return byMonthDay <= daysInMonth ? new[] { monthStart.AddDays(byMonthDay - 1) } : Array.Empty<DateTime>();
            }

            // BYDAY may name a position, as in 2MO (the second Monday) or -1FR (the last Friday).
            var dates = new List<DateTime>();
            foreach (var byDay in byDays)
            {
                // The day code is the last two characters and any prefix is the position: "-1FR"
                // gives FR with position -1.
                var dayName = byDay.Length >= 2 ? byDay.Substring(byDay.Length - 2) : byDay;
                if (!WeekDays.TryGetValue(dayName, out var dayOfWeek))
                {
                    continue;
                }

                var monthDates = Enumerable.Range(0, daysInMonth).Select(offset => monthStart.AddDays(offset)).Where(date => date.DayOfWeek == dayOfWeek).ToList();
                var positionText = byDay.Substring(0, byDay.Length - 2);
                // Without a numeric prefix BYSETPOS is applied to this day code alone; without
                // either, the position is 0 and means every matching day.
                var position = int.TryParse(positionText, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var dayPosition) ? dayPosition : bySetPosition ?? 0;
                if (position == 0)
                {
                    dates.AddRange(monthDates);
                }
                else if (Math.Abs(position) <= monthDates.Count)
                {
                    // With five Mondays, position 2 takes index 1 and -1 takes index 4; a position
                    // larger than the count, such as 5MO in a four-Monday month, adds nothing.
                    dates.Add(position > 0 ? monthDates[position - 1] : monthDates[monthDates.Count + position]);
                }
            }

            // Sorted by date; a date produced by two day codes, as with MO and 1MO, appears twice.
            return dates.OrderBy(date => date);
        }
    }

    /// <summary>
    /// Reads the parts of recurrence rules.
    /// </summary>
    internal static class RecurrenceHelperEngine
    {
        /// <summary>
        /// Gets the date of a rule's UNTIL value (20250110, 20250110T000000Z, or month/day/year),
        /// or DateTime.MaxValue where it is no date.
        /// </summary>
        internal static DateTime GetUntilDate(string text)
        {
            // Parsed exactly with the invariant culture; the quoted 'Z' is matched as a literal,
            // so the time is not converted.
            var formats = new[] { "yyyyMMdd'T'HHmmss'Z'", "yyyyMMdd'T'HHmmss", "yyyyMMdd", "M/d/yyyy", "MM/dd/yyyy" };
            // Any text that fits none of the formats yields DateTime.MaxValue.
            return DateTime.TryParseExact(text, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : DateTime.MaxValue;
        }
    }
}
