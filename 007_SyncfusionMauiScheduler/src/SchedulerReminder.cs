using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents a reminder of an appointment: how long before the start it is due, and whether
    /// it was dismissed.
    /// </summary>
    public class SchedulerReminder
    {
        /// <summary>
        /// Gets or sets how long before the appointment's start the reminder is due.
        /// </summary>
        public TimeSpan TimeBeforeStart { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the reminder was dismissed.
        /// </summary>
        public bool IsDismissed { get; set; }

        /// <summary>
        /// Gets the appointment the reminder belongs to.
        /// </summary>
        public SchedulerAppointment? Appointment { get; internal set; }

        /// <summary>
        /// Gets the custom reminder object this reminder was read from.
        /// </summary>
        public object? DataItem { get; internal set; }
    }

    /// <summary>
    /// Names the properties of a custom reminder object that hold each reminder value.
    /// </summary>
    public class SchedulerReminderMapping
    {
        /// <summary>
        /// Gets or sets the name of the property that holds the time before the start.
        /// </summary>
        public string? TimeBeforeStart { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that tells whether the reminder was dismissed.
        /// </summary>
        public string? IsDismissed { get; set; }
    }

    /// <summary>
    /// Reads the reminders of the appointments and raises ReminderAlertOpening for those that are due.
    /// </summary>
    internal class ReminderManager
    {
        private readonly IReminderInfo reminderInfo;
        private IPropertyAccessor? timeBeforeStartAccessor;
        private IPropertyAccessor? isDismissedAccessor;
        private SchedulerReminderMapping? mapping;

        internal ReminderManager(IReminderInfo reminderInfo)
        {
            this.reminderInfo = reminderInfo;
        }

        /// <summary>
        /// Forgets the reminder accessors of the previous source; they are read again from the
        /// first custom reminder object of the new one.
        /// </summary>
        internal void SetReminderPropertyAcessorInfo(IEnumerable appointmentSource)
        {
            timeBeforeStartAccessor = null;
            isDismissedAccessor = null;
        }

        /// <summary>
        /// Takes the reminder mapping of the appointments.
        /// </summary>
        internal void UpdateReminderPropertyAccessorInfo(object? appointment, SchedulerReminderMapping reminderMapping)
        {
            mapping = reminderMapping;
        }

        /// <summary>
        /// Makes the reminders of an appointment from its list of custom reminder objects.
        /// </summary>
        internal void GenerateReminders(IList reminders, SchedulerAppointment appointment)
        {
            var list = new ObservableCollection<SchedulerReminder>();
            foreach (var item in reminders)
            {
                if (item is SchedulerReminder reminder)
                {
                    reminder.Appointment = appointment;
                    list.Add(reminder);
                    continue;
                }

                if (timeBeforeStartAccessor == null && item != null)
                {
                    UpdateAccessors(item.GetType());
                }

                list.Add(new SchedulerReminder()
                {
                    TimeBeforeStart = timeBeforeStartAccessor?.GetValue(item) is TimeSpan time ? time : TimeSpan.Zero,
                    IsDismissed = isDismissedAccessor?.GetValue(item) is bool dismissed && dismissed,
                    Appointment = appointment,
                    DataItem = item,
                });
            }

            appointment.Reminders = list;
        }

        /// <summary>
        /// Watches the appointment's reminders, so added or removed reminders are checked.
        /// </summary>
        internal void WireReminderEvents(SchedulerAppointment appointment)
        {
            if (appointment.Reminders != null)
            {
                appointment.Reminders.CollectionChanged -= OnRemindersCollectionChanged;
                appointment.Reminders.CollectionChanged += OnRemindersCollectionChanged;
            }
        }

        /// <summary>
        /// Stops watching the reminders of the appointment or of the appointment made from the
        /// custom object.
        /// </summary>
        internal void UnWireReminderEvents(object appointment)
        {
            var schedulerAppointment = appointment as SchedulerAppointment ?? reminderInfo.Appointments?.FirstOrDefault(app => app.DataItem == appointment);
            if (schedulerAppointment?.Reminders != null)
            {
                schedulerAppointment.Reminders.CollectionChanged -= OnRemindersCollectionChanged;
            }
        }

        /// <summary>
        /// Raises ReminderAlertOpening for the due reminders of all appointments, or of one.
        /// </summary>
        internal void TriggerReminder(SchedulerAppointment? appointment = null)
        {
            var source = appointment != null ? new List<SchedulerAppointment>() { appointment } : reminderInfo.Appointments;
            if (source == null)
            {
                return;
            }

            var now = DateTime.Now;
            var dueReminders = source
                .Where(app => app.Reminders != null && !app.IsOccurrenceReminderDismissed && app.ActualEndTime > now)
                .SelectMany(app => app.Reminders!.Where(reminder => !reminder.IsDismissed && app.ActualStartTime - reminder.TimeBeforeStart <= now))
                .ToList();
            if (dueReminders.Count == 0)
            {
                return;
            }

            reminderInfo.RaiseReminderAlertOpening(new ReminderAlertOpeningEventArgs() { Reminders = new ReadOnlyCollection<SchedulerReminder>(dueReminders) });
        }

        private void UpdateAccessors(Type reminderType)
        {
            if (mapping == null)
            {
                return;
            }

            var timeInfo = SchedulerViewHelper.GetPropertyInfo(reminderType, mapping.TimeBeforeStart);
            var dismissedInfo = SchedulerViewHelper.GetPropertyInfo(reminderType, mapping.IsDismissed);
            timeBeforeStartAccessor = timeInfo != null ? FastReflectionCaches.PropertyAccessorCache.Get(timeInfo) : null;
            isDismissedAccessor = dismissedInfo != null ? FastReflectionCaches.PropertyAccessorCache.Get(dismissedInfo) : null;
        }

        private void OnRemindersCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            TriggerReminder();
        }
    }
}
