/*
 * Turns keyboard input into scheduler navigation: arrow keys become a target date or time slot for
 * day, month and timeline layouts, and a shortcut key becomes a view switch. The appointment
 * searches step through appointments one at a time, forward, or backward when Shift is held. They
 * all share one ordering from GetKeyNavigationOrderedAppointments, so stepping across resources
 * and views stays consistent. When the current view has nothing further,
 * FindNextViewAppointmentStartTime walks neighbouring views through GetNextViewDates until it
 * finds appointments or passes the last reachable appointment. The class is static and keeps no
 * state, so every input comes in through parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Stateless helper; every method works only on the scheduler interface and arguments it is
    /// given.
    /// </summary>
    internal static class KeyNavigationHelper
    {
        #region Internal Methods

        /// <summary>
        /// Dispatches an arrow key to a per-direction helper and returns the new selection date
        /// plus a resource; keys other than the four arrows yield (null, null).
        /// </summary>
        internal static (DateTime?, SchedulerResource) GetDaysKeyNavigationDate(ISchedulerViewInfo scheduler, KeyEventArgs key, DateTime date, double timeInterval, List<DateTime> visibleDates, SchedulerResource schedulerResource)
        {
            // Index is -1 when resources are absent or the current resource is not found, and the
            // count is 0 when there are no resources.
            var selectedResourceIndex = scheduler.SchedulerResources?.FindIndex(r => r.Id.Equals(schedulerResource?.Id)) ?? -1;
            var resourceCount = scheduler.SchedulerResources?.Count ?? 0;
            var datesCount = visibleDates.Count;

            switch (key.Key)
            {
                case KeyboardKey.KeyRight:
                    return GetDaysRightKeyNavigationDate(scheduler, date, selectedResourceIndex, resourceCount, datesCount);
                case KeyboardKey.KeyLeft:
                    return GetDaysLeftKeyNavigationDate(scheduler, date, selectedResourceIndex, resourceCount, datesCount);
                case KeyboardKey.KeyDown:
                    return GetDaysDownKeyNavigationDate(scheduler, date, timeInterval, selectedResourceIndex, resourceCount, datesCount);
                case KeyboardKey.KeyUp:
                    return GetDaysUpKeyNavigationDate(scheduler, date, timeInterval, selectedResourceIndex, resourceCount, datesCount);
                default:
                    return (null, null);
            }
        }

        /// <summary>
        /// Month cells are laid out seven per row, so horizontal keys move one day and vertical
        /// keys move one week.
        /// </summary>
        internal static DateTime? GetMonthKeyNavigationDate(ISchedulerViewInfo scheduler, KeyEventArgs key, DateTime date)
        {
            switch (key.Key)
            {
                case KeyboardKey.KeyRight:
                    // Both branches give -1 day in right-to-left layout and +1 day otherwise, so
                    // Right always moves visually rightward.
                    return scheduler.IsRTLLayout ? date.AddDays(-1) : date.AddDays(scheduler.IsRTLLayout ? -1 : 1);
                case KeyboardKey.KeyLeft:
                    return scheduler.IsRTLLayout ? date.AddDays(1) : date.AddDays(-1);
                case KeyboardKey.KeyDown:
                    // Adding 7 days keeps the same weekday and moves one row down, even when that
                    // crosses into the next month.
                    return date.AddDays(7);
                case KeyboardKey.KeyUp:
                    return date.AddDays(-7);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Timeline views lay time out horizontally, so only Left and Right change the date here;
        /// Up and Down fall through to the resource check below.
        /// </summary>
        internal static DateTime? GetTimelineKeyNavigationDate(ISchedulerViewInfo scheduler, KeyEventArgs key, DateTime date, double timeInterval)
        {
            // Timeline month cells are whole days, so horizontal moves are one day rather than one
            // time interval.
            if (scheduler.View == SchedulerView.TimelineMonth)
            {
                switch (key.Key)
                {
                    case KeyboardKey.KeyRight:
                        return scheduler.IsRTLLayout ? date.AddDays(-1) : date.AddDays(1);
                    case KeyboardKey.KeyLeft:
                        return scheduler.IsRTLLayout ? date.AddDays(1) : date.AddDays(-1);
                    default:
                        break;
                }
            }
            else
            {
                // Other timeline views step by the slot length; with a 30-minute interval, Right
                // from 10:00 gives 10:30 (10:00 becomes 9:30 in right-to-left layout).
                switch (key.Key)
                {
                    case KeyboardKey.KeyRight:
                        return scheduler.IsRTLLayout ? date.AddMinutes(-timeInterval) : date.AddMinutes(timeInterval);
                    case KeyboardKey.KeyLeft:
                        return scheduler.IsRTLLayout ? date.AddMinutes(timeInterval) : date.AddMinutes(-timeInterval);
                }
            }

            // Up and Down return the date unchanged only when resources are shown; otherwise they
            // and any other key give null.
            if (ResourceViewHelper.CanShowResourceView(scheduler))
            {
                switch (key.Key)
                {
                    case KeyboardKey.KeyUp:
                    case KeyboardKey.KeyDown:
                        return date;
                }
            }

            return null;
        }

        /// <summary>
        /// Computes the visible dates of the view before or after the given one, using the same
        /// start, length and non-working-day rules the view itself uses.
        /// </summary>
        internal static List<DateTime> GetNextViewDates(IScheduler scheduler, List<DateTime> visibleDates, bool isMoveUpView)
        {
            var timeSlotSettings = SchedulerViewHelper.GetTimeSlotSettings(scheduler);
            var monthView = scheduler.MonthView;
            var firstDayOfWeek = scheduler.FirstDayOfWeek;

            // A six-week month display starts in the previous month, so its first date would place
            // the adjacent-view calculation in the wrong month.
            var visibleStart = visibleDates[0];
            var numberOfVisibleWeeks = SchedulerViewHelper.GetNumberOfVisibleWeeks(monthView);

            // With 42 dates, index 21 is always inside the month being shown, so it serves as the
            // anchor for the previous or next month.
            if (scheduler.View == SchedulerView.Month && numberOfVisibleWeeks == 6)
            {
                visibleStart = visibleDates[visibleDates.Count / 2];
            }

            // The direction flag picks the previous or next view start; both receive the same view
            // type, day count, week count and non-working days.
            var startDate = isMoveUpView ? SchedulerDateTimeHelper.GetPreviousViewStartDate(scheduler.View,
                                        timeSlotSettings.NumberOfVisibleDays,
                                        numberOfVisibleWeeks,
                                        visibleStart,
                                        SchedulerViewHelper.GetNonWorkingDays(scheduler.View, timeSlotSettings))
                                        : SchedulerDateTimeHelper.GetNextViewStartDate(scheduler.View,
                                        timeSlotSettings.NumberOfVisibleDays,
                                        numberOfVisibleWeeks,
                                        visibleStart,
                                        SchedulerViewHelper.GetNonWorkingDays(scheduler.View, timeSlotSettings));

            var nonWorkingDays = SchedulerViewHelper.GetNonWorkingDays(scheduler.View, timeSlotSettings);
            var hideNonWorkingDays = SchedulerViewHelper.IsNonWorkingDaysHidden(scheduler);
            // Builds the full date list from the new start, skipping non-working days only when
            // the scheduler hides them.
            var localVisibleDates = SchedulerDateTimeHelper.GetVisibleDates(startDate,
                                                                            nonWorkingDays, firstDayOfWeek,
                                                                            SchedulerDateTimeHelper.GetViewDatesCount(
                                                                              scheduler.View,
                                                                              timeSlotSettings.NumberOfVisibleDays,
                                                                              numberOfVisibleWeeks,
                                                                              SchedulerViewHelper.GetNonWorkingDays(scheduler.View, timeSlotSettings)),
                                                                            hideNonWorkingDays);

            // Timeline month is trimmed to the dates of a single month, matching what that view
            // displays.
            if (scheduler.View == SchedulerView.TimelineMonth)
            {
                localVisibleDates = SchedulerDateTimeHelper.GetCurrentMonthDates(localVisibleDates);
            }
            else if (scheduler.View == SchedulerView.Month && numberOfVisibleWeeks == 6)
            {
                // The middle date of the 42-date grid names the month, and leading and trailing
                // days of neighbouring months are dropped so callers look only at that month.
                var currentMonth = localVisibleDates[localVisibleDates.Count / 2].Month;
                localVisibleDates = localVisibleDates.FindAll(i => i.Month == currentMonth);
            }

            return localVisibleDates;
        }

        /// <summary>
        /// Returns the appointment after, or with Shift before, either the given appointment or the
        /// selected date, in key-navigation order; it returns null when nothing qualifies.
        /// </summary>
        internal static SchedulerAppointment FindVisibleNextAppointment(IScheduler scheduler, List<SchedulerAppointment> appointments, List<DateTime> visibleDates, KeyEventArgs key, DateTime? selectedDate, SchedulerAppointment appointment = null)
        {
            // Without appointments, or with neither a date nor an appointment to start from, there
            // is nothing to step from.
            if (appointments == null || appointments.Count == 0 || (!selectedDate.HasValue && appointment == null))
            {
                return null;
            }

            SchedulerAppointment selectedAppointment = null;
            var scheduleAppointments = GetKeyNavigationOrderedAppointments(appointments, scheduler.View == SchedulerView.Month).ToList();

            if (appointment == null && selectedDate.HasValue)
            {
                // Moving backward from a date picks the last ordered appointment starting at or
                // before it.
                if (key.IsShiftKeyPressed)
                {
                    selectedAppointment = scheduleAppointments.LastOrDefault(a => a.ActualStartTime <= selectedDate.Value);
                }
                else
                {
                    // The first visible date is raised to the view's start hour so that a
                    // selection on the first visible slot is recognised; with StartHour 9 it
                    // becomes midnight plus 540 minutes.
                    var firstDate = visibleDates.FirstOrDefault();
                    if (SchedulerViewHelper.IsTimelineView(scheduler.View) && scheduler.View != SchedulerView.TimelineMonth)
                    {
                        if (firstDate.TimeOfDay.TotalMinutes < TimeSpan.FromHours(scheduler.TimelineView.StartHour).TotalMinutes)
                        {
                            firstDate = firstDate.Date.AddMinutes(TimeSpan.FromHours(scheduler.TimelineView.StartHour).TotalMinutes);
                        }
                    }
                    else if (SchedulerViewHelper.IsVerticalTimeSlotView(scheduler.View))
                    {
                        if (firstDate.TimeOfDay.TotalMinutes < TimeSpan.FromHours(scheduler.DaysView.StartHour).TotalMinutes)
                        {
                            firstDate = firstDate.Date.AddMinutes(TimeSpan.FromHours(scheduler.DaysView.StartHour).TotalMinutes);
                        }
                    }

                    // A selection on the very first slot takes the first appointment in order,
                    // including ones that start before that slot.
                    if (selectedDate.Value == firstDate)
                    {
                        selectedAppointment = scheduleAppointments.FirstOrDefault();
                    }
                    else
                    {
                        selectedAppointment = scheduleAppointments.FirstOrDefault(a => a.ActualStartTime >= selectedDate.Value);
                    }
                }
            }
            else if (appointment != null)
            {
                // Matching on both start time and Id tells apart occurrences of one recurring
                // series that share an Id.
                var selectedIndex = scheduleAppointments.FindIndex(app => app.ActualStartTime == appointment.ActualStartTime && app.Id == appointment.Id);
                // If the appointment is not found (index -1), Shift gives -2 and yields null,
                // while forward gives 0 and yields the first appointment.
                var selectedAppointmentIndex = key.IsShiftKeyPressed ? selectedIndex - 1 : selectedIndex + 1;
                if (selectedAppointmentIndex >= 0 && selectedAppointmentIndex < scheduleAppointments.Count)
                {
                    selectedAppointment = scheduleAppointments[selectedAppointmentIndex];
                }
            }

            return selectedAppointment;
        }

        /// <summary>
        /// Same stepping as FindVisibleNextAppointment, but limited to one resource at a time; when
        /// that resource runs out it moves on to the adjacent resource and updates selectedResource
        /// through ref.
        /// </summary>
        internal static SchedulerAppointment FindVisibleResourceNextAppointment(IScheduler scheduler, List<SchedulerAppointment> appointments, List<DateTime> visibleDates, KeyEventArgs key, DateTime? selectedDate, ref SchedulerResource selectedResource, SchedulerAppointment appointment = null, object resourceId = null)
        {
            if (appointments == null || appointments.Count == 0 || (!selectedDate.HasValue && appointment == null))
            {
                return null;
            }

            SchedulerAppointment selectedAppointment = null;
            var schdeuleAppointments = GetKeyNavigationOrderedAppointments(appointments, scheduler.View == SchedulerView.Month).ToList();

            // Only resource layouts with a resource collection take part; otherwise the result
            // stays null.
            if ((ResourceViewHelper.CanShowResourceView(scheduler) || SchedulerViewHelper.IsHorizontalResourceViewDesktop(scheduler))
                && scheduler.SchedulerResources != null)
            {
                // Resource choice priority is the current selection, then the explicit resourceId,
                // then the first resource.
                var selectedResourceId = selectedResource != null ? selectedResource.Id : resourceId ?? scheduler.SchedulerResources.First().Id;
                // Appointments without ResourceIds never match any resource here.
                var resourceFilteredAppointments = appointments.FindAll(a => a.ResourceIds != null && a.ResourceIds.Contains(selectedResourceId));
                if (resourceFilteredAppointments != null)
                {
                    selectedAppointment = FindVisibleNextAppointment(scheduler, resourceFilteredAppointments, visibleDates, key, selectedDate, appointment);
                    // The selection is set to the resource that was searched even if no
                    // appointment was found for it.
                    selectedResource = scheduler.SchedulerResources.FirstOrDefault(r => r.Id.Equals(selectedResourceId));
                }

                // If the resource has nothing further, the search moves to the next resource, or
                // the previous one with Shift, and stops past either end of the collection.
                if (selectedAppointment == null)
                {
                    var selectedResourceIndex = scheduler.SchedulerResources.FindIndex(r => r.Id.Equals(selectedResourceId));
                    var selectedResourceNewIndex = key.IsShiftKeyPressed ? selectedResourceIndex - 1 : selectedResourceIndex + 1;
                    if (selectedResourceNewIndex >= 0 && selectedResourceNewIndex < scheduler.SchedulerResources.Count)
                    {
                        // Forward search restarts from the first visible date and backward from
                        // 23:59 of the last visible date, so the whole range of the new resource
                        // is covered.
                        var newSelectedDate = !key.IsShiftKeyPressed ? visibleDates.FirstOrDefault() : visibleDates.LastOrDefault().AddHours(23).AddMinutes(59);
                        selectedDate = newSelectedDate;
                        selectedResource = scheduler.SchedulerResources.ElementAt(selectedResourceNewIndex);
                        // The recursion passes no appointment, so the date alone sets the start;
                        // it repeats resource by resource until a match or the edge of the
                        // collection.
                        selectedAppointment = FindVisibleResourceNextAppointment(scheduler, appointments, visibleDates, key, selectedDate, ref selectedResource, resourceId: scheduler.SchedulerResources[selectedResourceNewIndex].Id);
                    }
                }
            }

            return selectedAppointment;
        }

        /// <summary>
        /// Find the next view navigate time for key navigation
        /// </summary>
        internal static DateTime? FindNextViewAppointmentStartTime(IScheduler scheduler, KeyEventArgs key, List<DateTime> visibleDates, ref SchedulerResource selectedResource, DayOfWeek firstDayOfWeek)
        {
            // Finds where selection should jump when the current view has no further appointment:
            // it walks earlier or later views and returns a date inside the first view that has
            // any, or null.
            SchedulerAppointment appointment = null;
            List<DateTime> nextVisibleDates;
            // Every scheduler appointment is checked here; if there are none, no view could hold a
            // target.
            var appointments = scheduler.GetAppointments();

            if (appointments == null || appointments.Count == 0)
            {
                return null;
            }

            var scheduleAppointments = GetKeyNavigationOrderedAppointments(appointments, scheduler.View == SchedulerView.Month);

            // Shift searches backward, bounded by the earliest appointment start clamped to
            // MinimumDateTime.
            if (key.IsShiftKeyPressed)
            {
                var appStartDate = scheduleAppointments.Min(a => a.ActualStartTime);
                appStartDate = appStartDate < scheduler.MinimumDateTime ? scheduler.MinimumDateTime : appStartDate;
                nextVisibleDates = GetNextViewDates(scheduler, visibleDates, true);
                // Loops while the end of the candidate view's last day lies after the earliest
                // start, so views before every appointment are never visited.
                while (nextVisibleDates.LastOrDefault().AddHours(23).AddMinutes(59) > appStartDate)
                {
                    var appointmentsInNextDates = GetKeyNavigationOrderedAppointments(scheduler.GetVisibleAppointments(nextVisibleDates), scheduler.View == SchedulerView.Month);

                    if (appointmentsInNextDates != null && appointmentsInNextDates.Count() > 0)
                    {
                        if (ResourceViewHelper.CanShowResourceView(scheduler) && scheduler.SchedulerResources != null)
                        {
                            // In resource layout the backward search starts at the last resource,
                            // from the end of the current view's last day.
                            appointment = FindVisibleResourceNextAppointment(scheduler, appointmentsInNextDates.ToList(), visibleDates, key, visibleDates.LastOrDefault().AddHours(23).AddMinutes(59), ref selectedResource, resourceId: scheduler.SchedulerResources.Last().Id);
                        }
                        else
                        {
                            // The last appointment in key order is the one reached first when
                            // moving backward.
                            appointment = appointmentsInNextDates.LastOrDefault();
                        }

                        break;
                    }

                    nextVisibleDates = GetNextViewDates(scheduler, nextVisibleDates, true);
                }
            }
            else
            {
                // The forward bound starts at the latest start; recurrences can push it further.
                var appEndDate = scheduleAppointments.Max(a => a.ActualStartTime);
                foreach (var app in scheduleAppointments)
                {
                    if (!string.IsNullOrEmpty(app.RecurrenceRule))
                    {
                        // A rule with neither UNTIL nor COUNT has no last occurrence, so the bound
                        // becomes MaximumDateTime and the scan stops.
                        if (!app.RecurrenceRule.Contains("UNTIL") && !app.RecurrenceRule.Contains("COUNT"))
                        {
                            appEndDate = scheduler.MaximumDateTime;
                            break;
                        }

                        // Bounded rules are expanded in full so that their last occurrence can
                        // raise the bound.
                        var nextOccurrenceDates = SchedulerRecurrenceManager.GetDateTimeOccurrences(app.RecurrenceRule, app.ActualStartTime, default(DateTime?), default(DateTime?), default(DateTime?), firstDayOfWeek);
                        if (nextOccurrenceDates != null && nextOccurrenceDates.Any() && nextOccurrenceDates.LastOrDefault() > appEndDate)
                        {
                            appEndDate = nextOccurrenceDates.LastOrDefault();
                        }
                    }
                }

                // The bound is capped at MaximumDateTime so navigation never goes past the
                // scheduler's range.
                appEndDate = appEndDate > scheduler.MaximumDateTime ? scheduler.MaximumDateTime : appEndDate;
                nextVisibleDates = GetNextViewDates(scheduler, visibleDates, false);
                // Views whose first date is past the bound cannot contain appointments, which ends
                // the loop.
                while (nextVisibleDates[0] <= appEndDate)
                {
                    var appointmentsInNextDates = GetKeyNavigationOrderedAppointments(scheduler.GetVisibleAppointments(nextVisibleDates), scheduler.View == SchedulerView.Month);

                    if (appointmentsInNextDates != null && appointmentsInNextDates.Count() > 0)
                    {
                        if (ResourceViewHelper.CanShowResourceView(scheduler) && scheduler.SchedulerResources != null)
                        {
                            // Forward resource search starts from the first resource and the first
                            // visible date.
                            appointment = FindVisibleResourceNextAppointment(scheduler, appointmentsInNextDates.ToList(), visibleDates, key, visibleDates.FirstOrDefault(), ref selectedResource, resourceId: scheduler.SchedulerResources.First().Id);
                        }
                        else
                        {
                            appointment = appointmentsInNextDates.FirstOrDefault();
                        }
                        break;
                    }

                    nextVisibleDates = GetNextViewDates(scheduler, nextVisibleDates, false);
                }
            }

            // If the chosen appointment starts outside the found view's dates, for example one
            // that began earlier and spans into it, the view's first date is returned; all-day
            // appointments return their date only.
            return appointment == null ? null : !nextVisibleDates.Contains(appointment.ActualStartTime.Date) ? nextVisibleDates.FirstOrDefault() : (appointment.IsAllDay ? appointment.ActualStartTime.Date : appointment.ActualStartTime);
        }

        /// <summary>
        /// Switches the view for a view-shortcut key, marking the key handled only when the view
        /// actually changes.
        /// </summary>
        internal static void ProcessViewNavigation(ISchedulerCommon scheduler, KeyEventArgs key)
        {
            var view = scheduler.View;

            switch (key.Key)
            {
                case KeyboardKey.KeyToDayView:
                    view = SchedulerView.Day;
                    break;
                case KeyboardKey.KeyToWeekView:
                    view = SchedulerView.Week;
                    break;
                case KeyboardKey.KeyToWorkWeekView:
                    view = SchedulerView.WorkWeek;
                    break;
                case KeyboardKey.KeyToMonthView:
                    view = SchedulerView.Month;
                    break;
                case KeyboardKey.KeyToTimelineDayView:
                    view = SchedulerView.TimelineDay;
                    break;
                case KeyboardKey.KeyToTimelineWeekView:
                    view = SchedulerView.TimelineWeek;
                    break;
                case KeyboardKey.KeyToTimelineWorkWeek:
                    view = SchedulerView.TimelineWorkWeek;
                    break;
                case KeyboardKey.KeyToTimelineMonthView:
                    view = SchedulerView.TimelineMonth;
                    break;
                case KeyboardKey.KeyToAgendaView:
                    view = SchedulerView.Agenda;
                    break;
            }

            // Pressing the shortcut for the current view does nothing and leaves the key
            // unhandled.
            if (view != scheduler.View)
            {
                // With the Default flag set every view is allowed; otherwise the target has to
                // appear in the allowed collection.
                if (!scheduler.AllowedViews.HasFlag(SchedulerViews.Default))
                {
                    var allowedViews = SchedulerViewHelper.GetAllowedViewCollection(scheduler.AllowedViews);
                    // Relies on SchedulerViews having a member with the same name as each
                    // SchedulerView value; Enum.Parse throws when no member matches.
                    if (!allowedViews.Contains((SchedulerViews)Enum.Parse(typeof(SchedulerViews), view.ToString())))
                    {
                        return;
                    }
                }

                // Handled is set before View changes, so the key is already marked handled by the
                // time view-change logic runs.
                key.Handled = true;
                scheduler.View = view;
            }
        }
        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Up moves one time slot earlier; with a 60-minute interval, 10:00 becomes 9:00.
        /// </summary>
        private static (DateTime?, SchedulerResource) GetDaysUpKeyNavigationDate(ISchedulerViewInfo scheduler, DateTime date, double timeInterval, int selectedResourceIndex, int resourceCount, int datesCount)
        {
            var newDate = (DateTime?)date.AddMinutes(-timeInterval);
            SchedulerResource newResource = null;

            return (newDate, newResource);
        }

        /// <summary>
        /// Down moves one time slot later, so 10:00 with a 15-minute interval becomes 10:15.
        /// </summary>
        private static (DateTime?, SchedulerResource) GetDaysDownKeyNavigationDate(ISchedulerViewInfo scheduler, DateTime date, double timeInterval, int selectedResourceIndex, int resourceCount, int datesCount)
        {
            var newDate = (DateTime?)date.AddMinutes(timeInterval);
            SchedulerResource newResource = null;

            return (newDate, newResource);
        }

        /// <summary>
        /// Vertical day layouts put days side by side, so Left moves one day back, or forward in
        /// right-to-left layout.
        /// </summary>
        private static (DateTime?, SchedulerResource) GetDaysLeftKeyNavigationDate(ISchedulerViewInfo scheduler, DateTime date, int selectedResourceIndex, int resourceCount, int datesCount)
        {
            var newDate = (DateTime?)(scheduler.IsRTLLayout ? date.AddDays(1) : date.AddDays(-1));
            SchedulerResource newResource = null;

            return (newDate, newResource);
        }
        /// <summary>
        /// Right moves one day forward, or back in right-to-left layout; the resource in the result
        /// is null.
        /// </summary>
        private static (DateTime?, SchedulerResource) GetDaysRightKeyNavigationDate(ISchedulerViewInfo scheduler, DateTime date, int selectedResourceIndex, int resourceCount, int datesCount)
        {
            var newDate = (DateTime?)(scheduler.IsRTLLayout ? date.AddDays(-1) : date.AddDays(1));
            SchedulerResource newResource = null;

            return (newDate, newResource);
        }

        /// <summary>
        /// Builds the shared navigation order; LINQ OrderBy is stable, so each later OrderBy
        /// becomes the primary key and earlier keys break ties.
        /// </summary>
        private static IOrderedEnumerable<SchedulerAppointment> GetKeyNavigationOrderedAppointments(IEnumerable<SchedulerAppointment> appointments, bool isMonthView = false)
        {
            if (isMonthView)
            {
                // Effective month order: by start day, then spanned appointments first, then by
                // start time, then longer appointments first.
                return appointments.OrderBy(app => app.ActualStartTime).ThenByDescending(app => (app.ActualEndTime - app.ActualStartTime).TotalMinutes).OrderByDescending(app => app.IsSpanned).OrderBy(app => app.ActualStartTime.Date);
            }
            else
            {
                // Other views add all-day before timed appointments within spanned ties: day,
                // spanned, all-day, start time, then longer duration.
                return appointments.OrderBy(app => app.ActualStartTime).ThenByDescending(app => (app.ActualEndTime - app.ActualStartTime).TotalMinutes).OrderByDescending(app => app.IsSpanned).ThenByDescending(app => app.IsAllDay).OrderBy(app => app.ActualStartTime.Date);
            }
        }
        #endregion Private Methods
    }
}
