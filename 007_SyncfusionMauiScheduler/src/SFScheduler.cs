/*
 * Keeps the scheduler's internal SchedulerAppointment list in step with AppointmentsSource. A
 * source of SchedulerAppointment items is used as is. Any other item type is wrapped through
 * AppointmentMapping, with reflection accessors cached in PropertyInfoCache. Changes then flow
 * through source collection events, data-object property events and recurrence exception-date
 * collections. Start and end times are converted into the scheduler TimeZone and stored in the
 * Actual* properties. Moving one occurrence of a series goes through RemoveAppointment and then
 * AddChangedOcurrenceAppointment: the old date becomes an exception on the parent, and a changed
 * occurrence is added to the source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Licensing;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// <see cref="SfScheduler" /> is a control that allows the users to view, create, edit, and schedule the appointments. 
    /// The scheduler provides built-in UI functionalities for arranging the user appointment like single or recurring appointment, with various view modes such as day, week, work week, month, timeline week, timeline work week, timeline month, schedule, and planner.
    /// The scheduler allows you to switch between these view modes by simply updating or changing the view property.
    /// </summary>
    /// <example>
    /// # [C#](#tab/tabid-1)
    /// <code>
    ///   SfScheduler scheduler = new SfScheduler();
    /// </code>
    /// # [XAML](#tab/tabid-2)
    /// <code>
    ///   &lt;scheduler:SfScheduler /&gt;
    /// </code>
    /// ***
    /// </example>
    public partial class SfScheduler : View, IContentView, IPadding, ICrossPlatformLayout, IScheduler, ISchedulerViewInfo, IAppointmentViewInfo, IResourceViewInfo, IResourceViewMobileInteraction, IAgendaViewInfo, IWeekHeader, IHeader, ISchedulerTouchGesture, ISchedulerKeyListener, ISchedulerCommon, IViewHeader, IDragAndDropInfo, IReminderInfo, IInteractionInfo, IParentThemeElement, IThemeElement, ISafeAreaView
    {
        #region Internal Variables

        internal SchedulerVerticalStackLayout SchedulerLayout;
        private HeaderLayout? headerLayout;
        private VerticalMonthViewHeader? verticalMonthViewHeader;
        private DropDownLayout? allowedViewDropDown;
        private CalendarDropDownLayout? calendarViewDropDown;
        private CustomSnapLayout? customScrollLayout;
        private AgendaScrollView? agendaScrollView;
        private Syncfusion.Maui.NavigationDrawer.SfNavigationDrawer? navigationDrawer;
        private NavigationHeader? navigationDrawerHeader;
        private bool isRTLLayout;
        private View? schedulerBusyIndicator;
        private int tappedCount;
        private DateTime? internalDisplayDate;
        private ResourceHeaderControl? resourceHeaderControl;
        private ResourceManager? resourceManager;
        private Dictionary<object, double>? resourceHeightInfo;
        private Dictionary<object, int>? resourceAppointmentCountInfo;
        private bool isInternalSelectionChange;
        private bool isAllowViewNavigation;
        private SfIconButton? focusedHeaderButton;
        private DragAndDropController? dragAndDropController;
        private bool internalFlag;
        #endregion

        #region Internal properties
        /// <summary>
        /// Maps a mapping name such as "RecurrenceId" or "RecurrenceExceptionDates" to a pair of
        /// accessors. ObjectInfo reads and writes the property on the user's data object, and
        /// AppointmentInfo reads and writes the matching SchedulerAppointment property. Each
        /// GenerateSchedulerAppointments call replaces it with an empty dictionary and fills it
        /// through UpdatePropertyAccessorInfo, using the first item of the source.
        /// </summary>
        internal Dictionary<string, AppointmentPropertyInfo>? PropertyInfoCache { get; set; }
        #endregion

        #region Interface members

        List<SchedulerAppointment> ISchedulerViewInfo.GetVisibleAppointments(List<DateTime> dates)
        {
            // The list is generated on demand here when it is missing or empty while the source
            // still holds items. A source that is genuinely empty therefore never triggers a
            // rebuild.
            if ((appointments == null || appointments.Count == 0) && AppointmentsSource != null && ((IEnumerable)AppointmentsSource).OfType<object>().Any())
            {
                GenerateSchedulerAppointments();
            }

            // Only the first and last entries bound the search range, so callers must pass at
            // least one date; Enumerable.First throws on an empty list.
            return AppointmentHelper.GetVisibleAppointments(dates.First(), dates.Last(), appointments, TimeZone, FirstDayOfWeek);
        }

        void IAppointmentViewInfo.RemoveAppointment(SchedulerAppointment appointment)
        {
            // Non-recurring appointments and changed occurrences exist as real items in the
            // source, so they are removed from it. This uses the user's data object when there is
            // one, otherwise the SchedulerAppointment itself.
            if (string.IsNullOrEmpty(appointment.RecurrenceRule) || appointment.Type == SchedulerAppointmentType.ChangedOccurrence)
            {
                var collection = appointment.DataItem ?? appointment;
                if (collection != null && AppointmentsSource is IEnumerable source)
                {
                    RemoveAppointment(collection, source);
                }
            }
            else
            {
                // An occurrence generated from a rule has no source item of its own. Deleting it
                // instead adds its date to the parent pattern's exception dates. If no parent is
                // found, nothing changes.
                var parentAppointment = SchedulerRecurrenceManager.GetPatternAppointment(this, appointment) as SchedulerAppointment;
                if (parentAppointment is null)
                {
                    return;
                }

                // A parent without a data object is a plain SchedulerAppointment, so its own
                // RecurrenceExceptionDates collection is created or extended directly.
                if (parentAppointment.DataItem == null)
                {
                    if (parentAppointment.RecurrenceExceptionDates == null)
                    {
                        parentAppointment.RecurrenceExceptionDates = new ObservableCollection<DateTime>() { appointment.ActualStartTime };
                    }
                    else
                    {
                        parentAppointment.RecurrenceExceptionDates.Add(appointment.ActualStartTime.Date);
                    }
                }
                else if (!string.IsNullOrEmpty(AppointmentMapping.RecurrenceExceptionDates) && PropertyInfoCache != null)
                {
                    // For a mapped parent, the exception-date collection is read through the
                    // cached accessor. It is changed only when the mapping names that property and
                    // the value is an ObservableCollection<DateTime>. The same instance is then
                    // written back. Adding to a collection that WireExceptionDatesCollectionEvent
                    // subscribed raises its CollectionChanged handler.
                    if (PropertyInfoCache.ContainsKey("RecurrenceExceptionDates") && PropertyInfoCache["RecurrenceExceptionDates"].ObjectInfo != null)
                    {
                        var value = PropertyInfoCache["RecurrenceExceptionDates"].ObjectInfo?.GetValue(parentAppointment.DataItem) as ObservableCollection<DateTime>;
                        if (value != null)
                        {
                            value.Add(appointment.StartTime.Date);
                            PropertyInfoCache["RecurrenceExceptionDates"].ObjectInfo?.SetValue(parentAppointment.DataItem, value);
                        }
                    }
                }
            }
        }

        void IAppointmentViewInfo.AddChangedOcurrenceAppointment(SchedulerAppointment appointment, DateTime slotStartTime, bool isAllDay)
        {
            // Used when an occurrence is dragged or resized to slotStartTime. The move is refused
            // when it would land on or jump past a neighbouring occurrence of the same series.
            var parentAppointment = SchedulerRecurrenceManager.GetPatternAppointment(this, appointment) as SchedulerAppointment;
            if (parentAppointment == null)
            {
                return;
            }

            // Changed occurrences of this series are found by this id. It is the parent id stored
            // in RecurrenceId when the dragged item is already a changed occurrence, otherwise the
            // occurrence's own Id.
            object? parentAppointmentId = appointment.Type == SchedulerAppointmentType.ChangedOccurrence ? appointment.RecurrenceId : appointment.Id;
            // Extends the last visible day to its final second, so occurrences on that day are
            // included. For example, a last visible date of day 7 at 00:00 becomes day 7 at
            // 23:59:59.
            var lastDate = visibleDates.Last().AddHours(23).AddMinutes(59).AddSeconds(59);
            var visibleRecurrenceDates = SchedulerRecurrenceManager.GetDateTimeOccurrences(parentAppointment.RecurrenceRule, parentAppointment.ActualStartTime.Date, visibleDates.FirstOrDefault(), lastDate, null, FirstDayOfWeek);
            var recurrenceDatesWithoutExceptionDates = visibleRecurrenceDates.ToList();

            // Dates already excluded from the series are dropped by calendar date, so they do not
            // count as neighbouring occurrences.
            if (parentAppointment.RecurrenceExceptionDates != null && parentAppointment.ActualRecurrenceExceptionDates.Count > 0)
            {
                foreach (var recurrenceDate in visibleRecurrenceDates)
                {
                    foreach (var exceptionDate in parentAppointment.ActualRecurrenceExceptionDates)
                    {
                        if (exceptionDate.Date == recurrenceDate.Date)
                        {
                            recurrenceDatesWithoutExceptionDates.Remove(recurrenceDate);
                        }
                    }
                }
            }

            // Changed occurrences of the same series still occupy a date, so their start dates are
            // added back once each before sorting.
            var mergedExceptedAppointments = appointments?.Where(x => x.Type == SchedulerAppointmentType.ChangedOccurrence && object.Equals(x.RecurrenceId, parentAppointmentId)).ToList();

            if (mergedExceptedAppointments != null)
            {
                foreach (var item in mergedExceptedAppointments)
                {
                    if (!recurrenceDatesWithoutExceptionDates.Contains(item.ActualStartTime.Date))
                    {
                        recurrenceDatesWithoutExceptionDates.Add(item.ActualStartTime.Date);
                    }
                }
            }

            recurrenceDatesWithoutExceptionDates = recurrenceDatesWithoutExceptionDates.OrderBy(x => x.Date).ToList();

            // Position of the dragged occurrence's date among the occupied dates. It is -1 when
            // that date is not in the list.
            var parentAppointmentIndex = recurrenceDatesWithoutExceptionDates.IndexOf(appointment.ActualStartTime.Date);
            var prevRecurrenceDate = new DateTime();
            var nextRecurrenceDate = new DateTime();

            if (recurrenceDatesWithoutExceptionDates.Count > 0)
            {
                // Picks the neighbouring dates. At index 0 the previous date is the occurrence's
                // own date, and at the last index the next date is its own. With index -1, both
                // the previous and next dates fall to the first entry.
                prevRecurrenceDate = parentAppointmentIndex > 0 ? recurrenceDatesWithoutExceptionDates[parentAppointmentIndex - 1] : recurrenceDatesWithoutExceptionDates[0];

                nextRecurrenceDate = parentAppointmentIndex < recurrenceDatesWithoutExceptionDates.Count - 1 ?
                   recurrenceDatesWithoutExceptionDates[parentAppointmentIndex + 1] : recurrenceDatesWithoutExceptionDates[recurrenceDatesWithoutExceptionDates.Count - 1];
            }

            bool canMergeChangedOccurrence = true;

            // Worked example with occupied dates 3, 5 and 7 and the occurrence on 5 (index 1,
            // previous 3, next 7). Dropping on 7 hits the second branch, because 7 is another
            // occurrence's date, so it is refused. Dropping on 8 hits the third branch, because 8
            // is past the next date, so it is refused. Dropping on 6 matches no branch and is
            // allowed. If the occurrence were the last one, on 7, dropping on 9 would be allowed
            // by the first branch.
            foreach (var recurrenceDate in recurrenceDatesWithoutExceptionDates)
            {
                if (parentAppointmentIndex == recurrenceDatesWithoutExceptionDates.Count - 1 && slotStartTime.Date > nextRecurrenceDate.Date)
                {
                    canMergeChangedOccurrence = true;
                    break;
                }
                else if ((recurrenceDate.Date == slotStartTime.Date) && (appointment.StartTime.Date != recurrenceDate.Date))
                {
                    canMergeChangedOccurrence = false;
                    break;
                }
                else if (((parentAppointmentIndex > 0 && (slotStartTime.Date < prevRecurrenceDate.Date || slotStartTime.Date > nextRecurrenceDate.Date))
                    || (parentAppointmentIndex < recurrenceDatesWithoutExceptionDates.Count - 1 && slotStartTime.Date < prevRecurrenceDate.Date && slotStartTime.Date > nextRecurrenceDate.Date)))
                {
                    canMergeChangedOccurrence = false;
                    break;
                }
            }

            if (!canMergeChangedOccurrence) // Prevents resizing an occurrence beyond the next and previous occurrances date.
            {
                return;
            }

            ((IAppointmentViewInfo)this).RemoveAppointment(appointment);
            // The preceding RemoveAppointment call has already excluded the old date from the
            // parent, or removed the old changed occurrence. This builds its replacement, linked
            // to the parent through RecurrenceId, that starts at the drop slot.
            var changedOccurrenceAppointment = AppointmentHelper.CreateNewChangedOccurrence(appointment);
            changedOccurrenceAppointment.RecurrenceId = parentAppointment.Id;
            changedOccurrenceAppointment.StartTime = slotStartTime;
            var duration = appointment.EndTime - appointment.StartTime;

            if (SchedulerViewHelper.IsVerticalTimeSlotView(View))
            {
                // Day, week and similar vertical time-slot views give a one-hour length to drops
                // into the all-day area, to zero-length items and to all-day or spanned items. For
                // example, a three-day spanned item dropped at 10:00 becomes 10:00 to 11:00.
                duration = (isAllDay || (duration == TimeSpan.Zero) || appointment.IsAllDay || appointment.IsSpanned) ? new TimeSpan(1, 0, 0) : duration;
            }

            changedOccurrenceAppointment.EndTime = slotStartTime.Add(duration);
            changedOccurrenceAppointment.IsAllDay = isAllDay;

            // When the series comes from user objects, a new object of the parent's data type is
            // made. Every mapped property with a non-null value on the changed occurrence is
            // copied into it, so the source receives its own item type.
            if (appointment?.DataItem != null)
            {
                object customAppointment = SchedulerViewHelper.CreateCustomObject(parentAppointment.DataItem);

                foreach (var item in PropertyInfoCache)
                {
                    if (item.Value.ObjectInfo == null || item.Value.AppointmentInfo == null)
                    {
                        continue;
                    }

                    var property = item.Value.AppointmentInfo.GetValue(changedOccurrenceAppointment);

                    if (property != null)
                    {
                        item.Value.ObjectInfo.SetValue(customAppointment, property);
                    }

                    changedOccurrenceAppointment.DataItem = customAppointment;
                }
            }

            // Only occurrences of a series or existing changed occurrences are added back to the
            // source here. A plain appointment moved through this path is removed above and not
            // re-added.
            if (!string.IsNullOrEmpty(appointment.RecurrenceRule) || appointment.Type == SchedulerAppointmentType.ChangedOccurrence)
            {
                var collection = changedOccurrenceAppointment.DataItem != null ? changedOccurrenceAppointment.DataItem : changedOccurrenceAppointment;
                if (collection != null && AppointmentsSource is IEnumerable source)
                {
                    AddChangedOcurrenceAppointment(collection, source);
                }
            }
        }

        SchedulerAppointment? IAppointmentViewInfo.GetParentAppointment(SchedulerAppointment actualAppointment)
        {
            var appointment = actualAppointment;
            if (!string.IsNullOrEmpty(appointment.RecurrenceRule))
            {
                var parentApp = SchedulerRecurrenceManager.GetPatternAppointment(this, appointment) as SchedulerAppointment;
                if (parentApp is null)
                {
                    return null;
                }

                // An occurrence keeps the parent's length. For example, a parent from 09:00 to
                // 10:30 gives a 1.5 hour duration.
                var duration = parentApp.ActualEndTime - parentApp.ActualStartTime;

                var occurrenceApp = AppointmentHelper.CloneRecurrenceAppointment(appointment, 1, appointment.ActualStartTime, TimeZone);

                // When the occurrence starts in any hour other than 0, its start is kept and the
                // end is recomputed, so a 09:00 start ends at 10:30. When it starts in hour 0, its
                // end is kept and the start is derived, so an end of 02:00 gives a start of 00:30.
                // The local time is then converted back into the appointment's own time zone.
                if (appointment.ActualStartTime.Hour != 0)
                {
                    occurrenceApp.ActualEndTime = appointment.ActualStartTime.Add(duration);
                    occurrenceApp.EndTime = AppointmentHelper.ConvertTimeToAppointmentTimeZone(occurrenceApp.ActualEndTime, occurrenceApp.StartTimeZone, TimeZone);
                }
                else
                {
                    occurrenceApp.ActualStartTime = appointment.ActualEndTime.Subtract(duration);
                    occurrenceApp.StartTime = AppointmentHelper.ConvertTimeToAppointmentTimeZone(occurrenceApp.ActualStartTime, occurrenceApp.StartTimeZone, TimeZone);
                }

                return occurrenceApp;
            }
            else
            {
                // Non-recurring appointments are looked up by Id in the internal list. An
                // appointment whose Id is null never matches and yields null.
                var originalApp = appointments?.FirstOrDefault(app => app.Id != null && app.Id.Equals(appointment.Id));
                return originalApp;
            }
        }

        #endregion

        /// <summary>
        /// Produces the object to hand back to user code. When there is a data object and mapping
        /// accessors exist, a fresh object of the data type receives every non-null mapped value
        /// from the SchedulerAppointment. Otherwise the SchedulerAppointment itself is returned.
        /// </summary>
        internal object? ConvertToAppointmentData(SchedulerAppointment schedulerAppointment)
        {
            if (schedulerAppointment.DataItem != null && schedulerAppointment.DataItem.GetType() != null && PropertyInfoCache != null)
            {
                object customAppointment = SchedulerViewHelper.CreateCustomObject(schedulerAppointment.DataItem);

                if (customAppointment != null)
                {
                    foreach (var lookup in PropertyInfoCache)
                    {
                        if (lookup.Value.AppointmentInfo == null)
                        {
                            continue;
                        }

                        var property = lookup.Value.AppointmentInfo?.GetValue(schedulerAppointment);

                        if (property != null)
                        {
                            lookup.Value.ObjectInfo?.SetValue(customAppointment, property);
                        }
                    }

                    return customAppointment;
                }
            }

            return (object)schedulerAppointment;
        }

        internal List<SchedulerAppointment>? GetAppointments()
        {
            // Returns the live internal list, so a caller that changes it changes the scheduler's
            // own collection.
            return appointments;
        }

        /// <summary>
        /// The method was called when the appointment source as collection based and it collection get changed 
        /// when the items added to an appointment source.
        /// </summary>
        /// <param name="changedItem">The <see cref="object"/> contains the changed item.</param>
        /// <param name="action">The scheduler appointment collection action enumerator.</param>
        internal object? OnAppointmentsSourceCollectionChanged(object changedItem, NotifyCollectionChangedAction action)
        {
            var collection = changedItem;
            if (collection == null)
            {
                return null;
            }

            var schedulerAppointment = collection as SchedulerAppointment;

            // Add and Replace both prepare an appointment. User objects get a new wrapper whose
            // DataItem points back to them. A SchedulerAppointment item is used itself with
            // DataItem cleared, and its own property events are wired.
            if (action == NotifyCollectionChangedAction.Add || action == NotifyCollectionChangedAction.Replace)
            {
                if (schedulerAppointment == null)
                {
                    schedulerAppointment = UpdateAppointmentsSourceCollectionChangedForAdd(collection);
                    schedulerAppointment.DataItem = collection;
                    UpdateSchedulerAppointmentBackground(schedulerAppointment);
                }
                else
                {
                    schedulerAppointment.DataItem = null;
                    UpdateSchedulerAppointmentBackground(schedulerAppointment);
                    WireSchedulerAppointmentEvents(schedulerAppointment);
                }

                if (schedulerAppointment != null)
                {
                    // The order matters. The start and end are checked before the Actual* values
                    // are converted into the scheduler TimeZone, the invalid end is then adjusted
                    // from those converted values, and IsSpanned is computed last from the final
                    // times. All-day items keep their times unconverted.
                    ResetRRuleForRecurrenceExceptionAppointment(schedulerAppointment);
                    WireExceptionDatesCollectionEvent(schedulerAppointment);
                    WireAppointmentResourceIdsChangedEvent(schedulerAppointment);
                    ReminderManager?.WireReminderEvents(schedulerAppointment);
                    UpdateInvalidStartAndEndTime(schedulerAppointment);
                    schedulerAppointment.ActualStartTime = schedulerAppointment.IsAllDay ? schedulerAppointment.StartTime : AppointmentHelper.ConvertTimeToAppointmentTimeZone(schedulerAppointment.StartTime, schedulerAppointment.StartTimeZone, TimeZone);
                    schedulerAppointment.ActualEndTime = schedulerAppointment.IsAllDay ? schedulerAppointment.EndTime : AppointmentHelper.ConvertTimeToAppointmentTimeZone(schedulerAppointment.EndTime, schedulerAppointment.EndTimeZone, TimeZone);
                    UpdateTimeForInvalidEndTime(schedulerAppointment);
                    schedulerAppointment.IsSpanned = AppointmentHelper.IsSpanned(schedulerAppointment);

                    // Only Add appends to the internal list. A Replace prepares the appointment
                    // and returns it without adding it. A non-null RecurrenceId marks a changed
                    // occurrence, which can change which occurrences count as having a dismissed
                    // reminder.
                    if (action == NotifyCollectionChangedAction.Add)
                    {
                        appointments?.Add(schedulerAppointment);
                        if (schedulerAppointment.RecurrenceId != null)
                        {
                            schedulerAppointment.Type = SchedulerAppointmentType.ChangedOccurrence;
                            UpdateIsOccurrenceReminderDismissed();
                        }
                    }
                }
            }
            else if (action == NotifyCollectionChangedAction.Remove)
            {
                // On Remove, handlers attached to the item are detached first. A user object is
                // then matched to its wrapper through DataItem.Equals, and that wrapper is taken
                // out of the list.
                UnWireExceptionDateCollectionChangedEvent(collection);
                UnWireApponitmentResourceIdsChangedEvent(collection);
                ReminderManager?.UnWireReminderEvents(collection);

                if (schedulerAppointment == null)
                {
                    if (collection != null && appointments != null)
                    {
                        schedulerAppointment = appointments?.FirstOrDefault(appointment => appointment.DataItem != null && appointment.DataItem.Equals(collection));
                    }
                }

                if (schedulerAppointment != null)
                {
                    appointments?.Remove(schedulerAppointment);
                }
            }

            // The collection-changed notification is raised for Add, Remove and any other action,
            // but not for Replace.
            if (action != NotifyCollectionChangedAction.Replace)
            {
                AppointmentCollectionChanged(schedulerAppointment, action, null);
            }

            return schedulerAppointment;
        }

        /// <summary>
        /// Mirrors a change on a user data object into its wrapper. The wrapper is found by
        /// reference on DataItem. The changed property is matched to a mapping entry by comparing
        /// cached accessors. The value is copied across, and the old value is kept for
        /// SetAppointmentPropertyValue. Properties that are not mapped are ignored.
        /// </summary>
        private void OnCustomAppointmentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var appointmentMappingName = string.Empty;
            var calendarAppointment = appointments?.FirstOrDefault(app => app.DataItem == sender);

            object? oldValue = null;
            if (calendarAppointment != null && e.PropertyName != null && sender != null)
            {
                var info = SchedulerViewHelper.GetPropertyInfo(sender.GetType(), e.PropertyName);
                if (info == null || PropertyInfoCache == null)
                {
                    return;
                }

                // The accessor cache hands back the accessor for this PropertyInfo, so reference
                // equality with the ObjectInfo stored in PropertyInfoCache identifies the mapping
                // entry.
                var accessor = FastReflectionCaches.PropertyAccessorCache.Get((PropertyInfo)info);
                var item = PropertyInfoCache.FirstOrDefault(x => x.Value.ObjectInfo == accessor);

                //while setting the datasource for scheduler in loop, it throws the exception when setting the header date for planner view.
                //Hence added the below condition.
                if (item.Key == null || item.Value == null || item.Value.ObjectInfo == null)
                {
                    return;
                }

                var customAppointmentValue = item.Value.ObjectInfo.GetValue(sender);
                oldValue = item.Value.AppointmentInfo?.GetValue(calendarAppointment);
                item.Value.AppointmentInfo?.SetValue(calendarAppointment, customAppointmentValue);

                appointmentMappingName = item.Key;
            }

            if (calendarAppointment != null && !string.IsNullOrEmpty(appointmentMappingName))
            {
                SetAppointmentPropertyValue(calendarAppointment, appointmentMappingName, oldValue);
            }
        }

        /// <summary>
        /// Changes raised by a SchedulerAppointment already carry the property name and old value,
        /// so they go straight to SetAppointmentPropertyValue.
        /// </summary>
        private void OnSchedulerAppointmentPropertyChanged(object sender, SchedulerPropertyChangedEventArgs e)
        {
            if (sender is SchedulerAppointment sourceItem && !string.IsNullOrEmpty(e.PropertyName))
            {
                SetAppointmentPropertyValue(sourceItem, e.PropertyName, e.OldValue);
            }
        }

        /// <summary>
        /// Registers the exception-date collection of a recurring parent and fills
        /// ActualRecurrenceExceptionDates. Each date part is converted from the local zone into the
        /// scheduler TimeZone. Changed occurrences, which have a recurrence id, and items without a
        /// rule or a collection are not registered.
        /// </summary>
        private void WireExceptionDatesCollectionEvent(SchedulerAppointment appointment)
        {
            SchedulerAppointment? schedulerAppointment = null;

            if (appointment.DataItem == null)
            {
                schedulerAppointment = appointment;
            }

            if (schedulerAppointment != null && schedulerAppointment.RecurrenceExceptionDates != null && schedulerAppointment.RecurrenceId == null && !string.IsNullOrEmpty(schedulerAppointment.RecurrenceRule) && recurrenceAppointmentExceptionDates != null)
            {
                // Removing before adding replaces an earlier entry. Dictionary.Add alone would
                // throw on a key that is already present.
                if (recurrenceAppointmentExceptionDates.ContainsKey(schedulerAppointment))
                {
                    recurrenceAppointmentExceptionDates.Remove(schedulerAppointment);
                }

                recurrenceAppointmentExceptionDates.Add(schedulerAppointment, schedulerAppointment.RecurrenceExceptionDates);

                if (schedulerAppointment.ActualRecurrenceExceptionDates.Count > 0)
                {
                    schedulerAppointment.ActualRecurrenceExceptionDates.Clear();
                }

                foreach (DateTime dateTime in schedulerAppointment.RecurrenceExceptionDates)
                {
                    schedulerAppointment.ActualRecurrenceExceptionDates.Add(AppointmentHelper.ConvertTimeToAppointmentTimeZone(dateTime.Date, TimeZoneInfo.Local, TimeZone));
                }

                // Unsubscribing before subscribing keeps one handler even when the same
                // appointment is wired again, for example on each rebuild.
                schedulerAppointment.RecurrenceExceptionDates.CollectionChanged -= OnRecurrenceExceptionDatesCollectionChanged;
                schedulerAppointment.RecurrenceExceptionDates.CollectionChanged += OnRecurrenceExceptionDatesCollectionChanged;
            }
            else if (AppointmentMapping != null)
            {
                // For mapped items the recurrence id, exception dates and rule are read from the
                // data object by reflection, using the mapping's property names. The dictionary is
                // keyed by the data object rather than the wrapper.
                object? recurrenceId = null;
                var appointment1 = appointment.DataItem;
                if (appointment1 == null)
                {
                    return;
                }

                if (!string.IsNullOrEmpty(AppointmentMapping.RecurrenceId))
                {
                    recurrenceId = SchedulerViewHelper.GetPropertyInfo(appointment1.GetType(), AppointmentMapping.RecurrenceId)?.GetValue(appointment1);
                }

                ObservableCollection<DateTime>? recurrenceExceptionDates = null;
                var recurrenceRule = string.Empty;

                if (!string.IsNullOrEmpty(AppointmentMapping.RecurrenceExceptionDates))
                {
                    recurrenceExceptionDates = SchedulerViewHelper.GetPropertyInfo(appointment1.GetType(), AppointmentMapping.RecurrenceExceptionDates)?.GetValue(appointment1) as ObservableCollection<DateTime>;
                }

                if (!string.IsNullOrEmpty(AppointmentMapping.RecurrenceRule))
                {
                    recurrenceRule = SchedulerViewHelper.GetPropertyInfo(appointment1.GetType(), AppointmentMapping.RecurrenceRule)?.GetValue(appointment1) as string;
                }

                if (recurrenceId == null && recurrenceExceptionDates != null && !string.IsNullOrEmpty(recurrenceRule))
                {
                    if (recurrenceAppointmentExceptionDates == null)
                    {
                        recurrenceAppointmentExceptionDates = new Dictionary<object, ObservableCollection<DateTime>>();
                    }

                    if (recurrenceAppointmentExceptionDates.ContainsKey(appointment1))
                    {
                        recurrenceAppointmentExceptionDates.Remove(appointment1);
                    }

                    recurrenceAppointmentExceptionDates.Add(appointment1, recurrenceExceptionDates);

                    if (appointment.ActualRecurrenceExceptionDates.Count > 0)
                    {
                        appointment.ActualRecurrenceExceptionDates.Clear();
                    }

                    foreach (DateTime dateTime in recurrenceExceptionDates)
                    {
                        appointment.ActualRecurrenceExceptionDates.Add(AppointmentHelper.ConvertTimeToAppointmentTimeZone(dateTime.Date, TimeZoneInfo.Local, TimeZone));
                    }

                    recurrenceExceptionDates.CollectionChanged -= OnRecurrenceExceptionDatesCollectionChanged;
                    recurrenceExceptionDates.CollectionChanged += OnRecurrenceExceptionDatesCollectionChanged;
                }
            }
        }

        /// <summary>
        /// Detaches the scheduler from a previous source: first the collection-changed handler if
        /// the source raises one, then the handlers on its items.
        /// </summary>
        private void UnwireAppointmentsSourceCollectionChanged(object dataSource)
        {
            if (dataSource == null)
            {
                return;
            }

            if (dataSource is IEnumerable source)
            {
                if (source is INotifyCollectionChanged notifyCollectionChanged)
                {
                    notifyCollectionChanged.CollectionChanged -= AppointmentsSourceCollectionChanged;
                }

                UnwireAppointmentsEvents(source);
            }
        }

        private void UnwireAppointmentsEvents(IEnumerable source)
        {
            foreach (var item in source)
            {
                ReminderManager?.UnWireReminderEvents(item);
                UnWireExceptionDateCollectionChangedEvent(item);
                UnWireApponitmentResourceIdsChangedEvent(item);

                if (item is not INotifyPropertyChanged propertyChanged)
                {
                    break;
                }

                UnwireEvents(propertyChanged);
            }
        }

        /// <summary>
        /// Generates the scheduler appointment for each objects
        /// </summary>
        private List<SchedulerAppointment>? GenerateSchedulerAppointments()
        {
            // Each call starts from a new empty list and a new accessor cache, and it subscribes
            // to the source's collection changes before the items are read.
            appointments = new List<SchedulerAppointment>();
            if (AppointmentsSource == null)
            {
                return appointments;
            }

            if (AppointmentsSource is not IEnumerable appointmentSource)
            {
                return appointments;
            }

            PropertyInfoCache = new Dictionary<string, AppointmentPropertyInfo>();            
            WireAppointmentsSourceCollectionChanged(appointmentSource);

            // If any item is a SchedulerAppointment, the loop casts every item to
            // SchedulerAppointment, so this branch expects a source made only of that type.
            if (appointmentSource.OfType<SchedulerAppointment>().Any())
            {
                foreach (SchedulerAppointment appointment in appointmentSource)
                {
                    UpdateInvalidStartAndEndTime(appointment);

                    if (appointment.RecurrenceId != null)
                    {
                        appointment.Type = SchedulerAppointmentType.ChangedOccurrence;
                    }

                    // All-day appointments keep their stored times. Other appointments are
                    // converted from their start and end zones into the scheduler TimeZone before
                    // the end-time adjustment runs on the converted values.
                    appointment.ActualStartTime = !appointment.IsAllDay ? AppointmentHelper.ConvertTimeToAppointmentTimeZone(appointment.StartTime, appointment.StartTimeZone, TimeZone) : appointment.StartTime;
                    appointment.ActualEndTime = !appointment.IsAllDay ? AppointmentHelper.ConvertTimeToAppointmentTimeZone(appointment.EndTime, appointment.EndTimeZone, TimeZone) : appointment.EndTime;
                    UpdateTimeForInvalidEndTime(appointment);
                    ResetRRuleForRecurrenceExceptionAppointment(appointment);
                    WireExceptionDatesCollectionEvent(appointment);
                    WireAppointmentResourceIdsChangedEvent(appointment);
                    ReminderManager?.WireReminderEvents(appointment);
                    UpdateSchedulerAppointmentBackground(appointment);
                    appointments.Add(appointment);
                    appointment.IsSpanned = AppointmentHelper.IsSpanned(appointment);
                    WireSchedulerAppointmentEvents(appointment);
                }
            }
            else if (AppointmentMapping != null)
            {
                bool? canRaisePropertyChanged = null;

                // Accessors are built once from the first item and then used for every item, so
                // all items are read as that item's type.
                UpdatePropertyAccessorInfo(SchedulerViewHelper.GetFirstItem(appointmentSource), AppointmentMapping);

                if (AppointmentMapping.ReminderMapping != null)
                {
                    ReminderManager?.SetReminderPropertyAcessorInfo(appointmentSource);
                }

                foreach (var dataItem in appointmentSource)
                {
                    var appointment = CreateAppointment(dataItem);
                    ResetRRuleForRecurrenceExceptionAppointment(appointment);
                    WireExceptionDatesCollectionEvent(appointment);
                    WireAppointmentResourceIdsChangedEvent(appointment);
                    ReminderManager?.WireReminderEvents(appointment);

                    if (PropertyInfoCache.ContainsKey("RecurrenceId"))
                    {
                        IPropertyAccessor? recurrenceAccessor = PropertyInfoCache["RecurrenceId"].ObjectInfo;

                        var recurrenceID = recurrenceAccessor != null ? recurrenceAccessor.GetValue(dataItem) : null;
                        if (recurrenceID != null)
                        {
                            appointment.Type = SchedulerAppointmentType.ChangedOccurrence;
                        }
                    }

                    // A changed occurrence is a single instance, so any rule mapped onto it is
                    // cleared to keep it from expanding into a series.
                    if (appointment.Type == SchedulerAppointmentType.ChangedOccurrence && !string.IsNullOrEmpty(appointment.RecurrenceRule))
                    {
                        appointment.RecurrenceRule = string.Empty;
                    }

                    appointment.IsSpanned = AppointmentHelper.IsSpanned(appointment);
                    UpdateSchedulerAppointmentBackground(appointment);
                    appointments.Add(appointment);

                    // Whether items raise PropertyChanged is decided from the first item only and
                    // reused for the rest.
                    if (canRaisePropertyChanged == null)
                    {
                        canRaisePropertyChanged = dataItem is INotifyPropertyChanged;
                    }

                    if (canRaisePropertyChanged.GetValueOrDefault())
                    {
                        WireCustomAppointmentEvents(dataItem as INotifyPropertyChanged);
                    }
                }
            }

            // Reminder dismissal for changed occurrences needs their parents in the list, so it
            // runs after all items are added, followed by the reminder check.
            UpdateIsOccurrenceReminderDismissed();
            ReminderManager?.TriggerReminder();

            return appointments;
        }

        /// <summary>
        /// For each changed occurrence whose parent is in the list, the flag is set to true when
        /// AppointmentHelper reports the reminder as dismissed. The flag is never reset to false
        /// here.
        /// </summary>
        private void UpdateIsOccurrenceReminderDismissed()
        {
            if (appointments != null)
            {
                foreach (var item in appointments)
                {
                    if (item.RecurrenceId != null)
                    {
                        // Parents are matched by value equality on the Id objects, so boxed Id
                        // values match.
                        var parentAppointment = appointments.Find(x => object.Equals(x.Id, item.RecurrenceId));
                        if (parentAppointment != null)
                        {
                            if (AppointmentHelper.IsReminderDismissed(item, parentAppointment, FirstDayOfWeek))
                            {
                                item.IsOccurrenceReminderDismissed = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps ActualRecurrenceExceptionDates in line with edits to the source exception-date
        /// collection. Replace overwrites the first entry whose date equals oldDate with newDate's
        /// date part, and does nothing to that entry when newDate is null. Remove deletes the first
        /// matching entry. Other actions are ignored.
        /// </summary>
        private void UpdateActualExceptionDates(NotifyCollectionChangedAction action, SchedulerAppointment? appointment, DateTime? newDate, DateTime? oldDate)
        {
            if (appointment == null || appointment.ActualRecurrenceExceptionDates == null)
            {
                return;
            }

            if (action == NotifyCollectionChangedAction.Replace)
            {
                for (var i = 0; i < appointment.ActualRecurrenceExceptionDates.Count; i++)
                {
                    var date = appointment.ActualRecurrenceExceptionDates[i];
                    if (date.Date == oldDate)
                    {
                        if (newDate != null)
                        {
                            appointment.ActualRecurrenceExceptionDates[i] = newDate.Value.Date;
                        }

                        break;
                    }
                }
            }
            else if (action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var date in appointment.ActualRecurrenceExceptionDates)
                {
                    if (date.Date == oldDate)
                    {
                        // Stopping right after Remove ends the foreach before it can advance over
                        // a list that has just been modified, which would throw.
                        appointment.ActualRecurrenceExceptionDates.Remove(date);
                        break;
                    }
                }
            }
        }
    }
}
