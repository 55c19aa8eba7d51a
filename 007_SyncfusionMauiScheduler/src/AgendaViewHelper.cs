using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.Scheduler
{
    internal static class AgendaViewHelper
    {
        /// <summary>
        /// The default appointment height.
        /// </summary>
        /// <returns>Return the height of the appointment.</returns>
        internal static float GetAgendaAppointmentHeight()
        {
            return 50;
        }

        /// <summary>
        /// Gets the all-day appointment height.
        /// </summary>
        /// <param name="isAllDayAppointment">To specify whether it is an all-day appointment.</param>
        /// <returns>Rhe height of the appointment.</returns>
        internal static float GetAgendaAllDayAppointmentHeight(bool isAllDayAppointment)
        {
            var defaultHeight = AgendaViewHelper.GetAgendaAppointmentHeight();
            // All-day entries get half the default height; with the default of 50 that is 25.
            return isAllDayAppointment == true ? defaultHeight / 2 : defaultHeight;
        }

        internal static double GetAgendaDayHeaderWidth(double width, bool? isMobilePlatform = default)
        {
            // A width of -1 stands for "not set" and is replaced by a platform default; any other
            // value, including zero, is used as given.
            if (width != -1)
            {
                return width;
            }
            else
            {
                // Without a platform flag the narrower default of 50 is used.
                return isMobilePlatform.HasValue && isMobilePlatform.Value ? 150 : 50;
            }
        }

        /// <summary>
        /// It provides the appointment height.
        /// </summary>
        /// <param name="appointments">Represents the appointments collection.</param>
        /// <param name="appointmentHeight">Represents the height value of the appointment.</param>
        /// <param name="allDayAppointmentHeight">Represents the height value of the all-day appointment</param>
        /// <param name="appointmentPadding">Represents the padding value of the appointment.</param>
        /// <returns>double</returns>
        internal static double GetAgendaAppointmentViewHeight(List<SchedulerAppointment> appointments, float appointmentHeight, float allDayAppointmentHeight, float appointmentPadding, bool isFloatingView)
        {
            double height = 0;

            if (isFloatingView)
            {
                double allDayAppointmentHeightWithPadding = (appointmentHeight + appointmentPadding);
                double padding = appointmentPadding;
                // Each entry takes its height plus one padding, and one more padding closes the
                // list; three entries at 50 and 5 give 3 * 55 + 5 = 170.
                height = (appointments.Count * allDayAppointmentHeightWithPadding) + padding;
                // The floating layout always reserves at least one row: with a height of 50 and a
                // padding of 5, an empty list still gives 50 + 5 + 5 = 60.
                return height < (allDayAppointmentHeightWithPadding + padding) ? (allDayAppointmentHeightWithPadding + padding) : height;
            }
            else
            {
                float padding = appointmentPadding;

                foreach (SchedulerAppointment appointment in appointments)
                {
                    if (appointment.IsAllDay)
                        height += allDayAppointmentHeight;
                    else
                        height += appointmentHeight;
                }

                // Padding goes only between rows, so n entries add n - 1 gaps; three entries at
                // 50, 25 and 50 with padding 5 give 125 + 10 = 135.
                height += (appointments.Count - 1) * padding;

                // An empty list would give -padding, so the result never falls below one normal
                // row height.
                return height < appointmentHeight ? appointmentHeight : height;
            }
        }

        /// <summary>
        /// It used to get the Agenda template height.
        /// </summary>
        /// <param name="padding">Represents the padding between the appointment views.</param>
        /// <param name="appointments">Represents the appointment collection.</param>
        /// <param name="views">Represents the appointment views.</param>
        /// <returns>double</returns>
        internal static double GetAgendaTemplateAppointmentHeight(
            double padding,
            List<SchedulerAppointment> appointments,
            Dictionary<SchedulerAppointment, View>? views)
        {
            double height = 0;

            var viewPadding = padding;

            foreach (var appointment in appointments)
            {
                View? view = null;

                views?.TryGetValue(appointment, out view);

                // Entries without a measured view add nothing, not even padding.
                if (view != null)
                {
                    height += (view.DesiredSize.Height + viewPadding);
                }
            }

            // The result never drops below zero, even if a view reports a negative desired height.
            return height < 0 ? 0 : height;
        }

        /// <summary>
        /// Gets the appointment collection with in visible date range.
        /// </summary>
        /// <param name="visibleStartDate">Represents the visible start date value.</param>
        /// <param name="visibleEndDate">Represents the visible end date value.</param>
        /// <param name="appointments">Represents the appointment collection.</param>
        /// <returns>Collection</returns>
        internal static List<SchedulerAppointment> GetAppointmentsWithInDateRange(
            DateTime visibleStartDate,
            DateTime visibleEndDate,
            List<SchedulerAppointment>? appointments)
        {
            var appointmentsCollection = new List<SchedulerAppointment>();

            // A null collection gives an empty list, not null, so callers can always enumerate the
            // result.
            if (appointments == null)
            {
                return appointmentsCollection;
            }

            // The Start and End time is extended to take the all the appointments, 
            // even though appointment time is exceeding the visible date.
            var visibleStart = new DateTime(visibleStartDate.Date.Year, visibleStartDate.Date.Month, visibleStartDate.Date.Day, 0, 0, 0);
            // The range runs from the very start of the first day to 23:59:59 on the last day, so
            // entries anywhere on those days are included whatever times the inputs carry.
            var visibleEnd = new DateTime(visibleEndDate.Date.Year, visibleEndDate.Date.Month, visibleEndDate.Date.Day, 23, 59, 59);

            foreach (var appointment in appointments)
            {
                if (AppointmentHelper.IsAppointmentWithinVisibleDates(appointment, visibleStart, visibleEnd))
                {
                    appointmentsCollection.Add(appointment);
                }
            }

            return appointmentsCollection;
        }

        /// <summary>
        /// Gets the minimum agenda view date from the collection.
        /// </summary>
        /// <param name="startDate">Represents the current minimum date.</param>
        /// <param name="appointments">Represents the appointment collection.</param>
        /// <param name="timeZone">Represents the time zone information.</param>
        /// <returns>DateTime</returns>
        internal static DateTime? GetMinAgendaViewDate(DateTime startDate, List<SchedulerAppointment> appointments, TimeZoneInfo? timeZone)
        {
            // The start date is a lower bound that only moves earlier; with no entries it is
            // returned unchanged.
            DateTime minDate = startDate;
            for (int i = 0; i < appointments.Count; i++)
            {
                var appointment = appointments[i];
                // The converted start time is stored on the appointment, and the later occurrence
                // expansion for counted rules reads it.
                appointment.ActualStartTime = AppointmentHelper.ConvertTimeToAppointmentTimeZone(appointment.StartTime, appointment.StartTimeZone, timeZone);
                if (appointment.ActualStartTime.Date < minDate)
                {
                    minDate = appointment.ActualStartTime.Date;
                }
            }

            return minDate;
        }

        /// <summary>
        /// Gets the maximum agenda view date from the collection.
        /// </summary>
        /// <param name="startDate">Represents the current maximum date.</param>
        /// <param name="appointments">Represents the appointment collections.</param>
        /// <param name="timeZone">Represents the time zone information.</param>
        /// <returns>DateTime</returns>
        internal static DateTime? GetMaxAgendaViewDate(DateTime startDate, List<SchedulerAppointment> appointments, System.DayOfWeek day, TimeZoneInfo? timeZone)
        {
            DateTime maxDate = startDate;
            for (int i = 0; i < appointments.Count; i++)
            {
                var appointment = appointments[i];
                // The converted end time is stored on the appointment, so this method changes the
                // entries it reads as well as returning a date.
                appointment.ActualEndTime = AppointmentHelper.ConvertTimeToAppointmentTimeZone(appointment.EndTime, appointment.EndTimeZone, timeZone);

                if (string.IsNullOrEmpty(appointment.RecurrenceRule))
                {
                    if (appointment.ActualEndTime.Date > maxDate)
                    {
                        maxDate = appointment.ActualEndTime.Date;
                    }
                }
                else
                {
                    // A repeating entry with neither a count nor an end date has no last
                    // occurrence, so the whole search returns null at once instead of a date, even
                    // if other entries were already checked.
                    if (!appointment.RecurrenceRule!.Contains("COUNT") && !appointment.RecurrenceRule.Contains("UNTIL"))
                    {
                        return null;
                    }

                    if (appointment.RecurrenceRule.Contains("UNTIL"))
                    {
                        char[] searchField = new char[] { '=', ';', ',' };
                        string[] split = appointment.RecurrenceRule.Split(searchField);
                        // The rule is split on '=', ';' and ',', so the token after "UNTIL" is its
                        // date value; for "FREQ=DAILY;UNTIL=20250110" the parts are FREQ, DAILY,
                        // UNTIL, 20250110.
                        string dateValue = split[Array.IndexOf(split, "UNTIL") + 1];
                        DateTime untilDate = RecurrenceHelperEngine.GetUntilDate(dateValue);
                        if (untilDate.Date > maxDate)
                        {
                            maxDate = untilDate.Date;
                        }
                    }
                    else
                    {
                        // With a count but no end date, the occurrences are expanded from the
                        // converted start time and the last one gives the latest date; an empty
                        // result leaves the maximum unchanged.
                        var occurence = SchedulerRecurrenceManager.GetDateTimeOccurrences(appointment.RecurrenceRule,
                        appointment.ActualStartTime, default, default, default, day);
                        if (occurence.Count > 0)
                        {
                            DateTime maxOccurenceDate = occurence[occurence.Count - 1];
                            if (maxOccurenceDate.Date > maxDate)
                            {
                                maxDate = maxOccurenceDate.Date;
                            }
                        }
                    }
                }
            }

            return maxDate;
        }
    }
}
