using System;
using System.Collections.Generic;
using System.Linq;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Time-zone conversion, span checks and the appointments (with recurrence occurrences) of a
    /// date range.
    /// </summary>
    internal static class AppointmentHelper
    {
        /// <summary>
        /// Converts a time given in the appointment's time zone into the scheduler's time zone.
        /// Where neither names a time zone, the time stays as it is.
        /// </summary>
        internal static DateTime ConvertTimeToAppointmentTimeZone(DateTime date, TimeZoneInfo? appointmentTimeZone, TimeZoneInfo? schedulerTimeZone)
        {
            return ConvertTime(date, appointmentTimeZone, schedulerTimeZone);
        }

        /// <summary>
        /// Converts a time given in the scheduler's time zone back into the appointment's time zone.
        /// </summary>
        internal static DateTime ConvertTimeToSchedulerTimeZone(DateTime date, TimeZoneInfo? appointmentTimeZone, TimeZoneInfo? schedulerTimeZone)
        {
            return ConvertTime(date, schedulerTimeZone, appointmentTimeZone);
        }

        /// <summary>
        /// Gets a value indicating whether the appointment runs past the day it starts on; one that
        /// ends at the next midnight does not.
        /// </summary>
        internal static bool IsSpanned(SchedulerAppointment appointment)
        {
            var end = appointment.ActualEndTime.TimeOfDay == TimeSpan.Zero && appointment.ActualEndTime > appointment.ActualStartTime ? appointment.ActualEndTime.AddTicks(-1) : appointment.ActualEndTime;
            return end.Date > appointment.ActualStartTime.Date;
        }

        /// <summary>
        /// Gets a value indicating whether the appointment overlaps the range.
        /// </summary>
        internal static bool IsAppointmentWithinVisibleDates(SchedulerAppointment appointment, DateTime startDate, DateTime endDate)
        {
            return appointment.ActualStartTime <= endDate && appointment.ActualEndTime >= startDate;
        }

        /// <summary>
        /// Gets the appointments that overlap the days from the start date to the end date; a
        /// recurring appointment gives one occurrence for each of its dates in the range, less its
        /// exception dates.
        /// </summary>
        internal static List<SchedulerAppointment> GetVisibleAppointments(DateTime startDate, DateTime endDate, List<SchedulerAppointment>? appointments, TimeZoneInfo? timeZone, DayOfWeek firstDayOfWeek)
        {
            var visibleAppointments = new List<SchedulerAppointment>();
            if (appointments == null)
            {
                return visibleAppointments;
            }

            var rangeStart = startDate.Date;
            var rangeEnd = endDate.Date.AddDays(1).AddTicks(-1);
            foreach (var appointment in appointments)
            {
                if (string.IsNullOrEmpty(appointment.RecurrenceRule) || appointment.Type == SchedulerAppointmentType.ChangedOccurrence)
                {
                    if (IsAppointmentWithinVisibleDates(appointment, rangeStart, rangeEnd))
                    {
                        visibleAppointments.Add(appointment);
                    }

                    continue;
                }

                var duration = appointment.ActualEndTime - appointment.ActualStartTime;
                // Occurrences that start before the range but still run into it are included.
                var occurrences = SchedulerRecurrenceManager.GetDateTimeOccurrences(appointment.RecurrenceRule, appointment.ActualStartTime, rangeStart - duration, rangeEnd, null, firstDayOfWeek);
                var index = 0;
                foreach (var occurrenceStart in occurrences.Where(date => !appointment.ActualRecurrenceExceptionDates.Any(exceptionDate => exceptionDate.Date == date.Date)))
                {
                    index++;
                    var occurrence = CloneRecurrenceAppointment(appointment, index, occurrenceStart, timeZone);
                    if (IsAppointmentWithinVisibleDates(occurrence, rangeStart, rangeEnd))
                    {
                        visibleAppointments.Add(occurrence);
                    }
                }
            }

            return visibleAppointments;
        }

        /// <summary>
        /// Makes an occurrence of a recurring appointment that starts at the given time and lasts
        /// as long as the pattern.
        /// </summary>
        internal static SchedulerAppointment CloneRecurrenceAppointment(SchedulerAppointment appointment, int recurrenceIndex, DateTime startTime, TimeZoneInfo? timeZone)
        {
            var duration = appointment.ActualEndTime - appointment.ActualStartTime;
            var occurrence = Copy(appointment);
            occurrence.Id = appointment.Id;
            occurrence.Type = recurrenceIndex == 1 && startTime == appointment.ActualStartTime ? SchedulerAppointmentType.Pattern : SchedulerAppointmentType.Occurrence;
            occurrence.ActualStartTime = startTime;
            occurrence.ActualEndTime = startTime + duration;
            occurrence.StartTime = appointment.IsAllDay ? startTime : ConvertTimeToSchedulerTimeZone(startTime, appointment.StartTimeZone, timeZone);
            occurrence.EndTime = appointment.IsAllDay ? occurrence.ActualEndTime : ConvertTimeToSchedulerTimeZone(occurrence.ActualEndTime, appointment.EndTimeZone, timeZone);
            occurrence.IsSpanned = IsSpanned(occurrence);
            return occurrence;
        }

        /// <summary>
        /// Makes a changed occurrence from an occurrence: a new appointment of its own, with a new
        /// id and no recurrence rule.
        /// </summary>
        internal static SchedulerAppointment CreateNewChangedOccurrence(SchedulerAppointment appointment)
        {
            var changedOccurrence = Copy(appointment);
            changedOccurrence.RecurrenceRule = string.Empty;
            changedOccurrence.Type = SchedulerAppointmentType.ChangedOccurrence;
            changedOccurrence.DataItem = null;
            return changedOccurrence;
        }

        /// <summary>
        /// Gets a value indicating whether the reminders of a changed occurrence were dismissed
        /// with its series: every reminder of the pattern was dismissed, and the occurrence's date
        /// is one of the pattern's dates.
        /// </summary>
        internal static bool IsReminderDismissed(SchedulerAppointment occurrence, SchedulerAppointment patternAppointment, DayOfWeek firstDayOfWeek)
        {
            if (patternAppointment.Reminders == null || patternAppointment.Reminders.Count == 0 || patternAppointment.Reminders.Any(reminder => !reminder.IsDismissed) || string.IsNullOrEmpty(patternAppointment.RecurrenceRule))
            {
                return false;
            }

            var date = occurrence.ActualStartTime.Date;
            return SchedulerRecurrenceManager.GetDateTimeOccurrences(patternAppointment.RecurrenceRule, patternAppointment.ActualStartTime, date, date.AddDays(1).AddTicks(-1), null, firstDayOfWeek).Any();
        }

        private static SchedulerAppointment Copy(SchedulerAppointment appointment)
        {
            return new SchedulerAppointment()
            {
                Subject = appointment.Subject,
                StartTime = appointment.StartTime,
                EndTime = appointment.EndTime,
                Background = appointment.Background,
                IsAllDay = appointment.IsAllDay,
                StartTimeZone = appointment.StartTimeZone,
                EndTimeZone = appointment.EndTimeZone,
                RecurrenceRule = appointment.RecurrenceRule,
                RecurrenceId = appointment.RecurrenceId,
                ResourceIds = appointment.ResourceIds,
                Reminders = appointment.Reminders,
                ActualStartTime = appointment.ActualStartTime,
                ActualEndTime = appointment.ActualEndTime,
                DataItem = appointment.DataItem,
            };
        }

        private static DateTime ConvertTime(DateTime date, TimeZoneInfo? sourceTimeZone, TimeZoneInfo? targetTimeZone)
        {
            if (sourceTimeZone == null && targetTimeZone == null)
            {
                return date;
            }

            var source = sourceTimeZone ?? TimeZoneInfo.Local;
            var target = targetTimeZone ?? TimeZoneInfo.Local;
            if (source.Equals(target))
            {
                return date;
            }

            return TimeZoneInfo.ConvertTime(DateTime.SpecifyKind(date, DateTimeKind.Unspecified), source, target);
        }
    }
}
