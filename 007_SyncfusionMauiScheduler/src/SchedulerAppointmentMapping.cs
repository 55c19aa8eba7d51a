using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Names the properties of a custom appointment object that hold each appointment value; the
    /// scheduler reads the objects of AppointmentsSource through these names.
    /// </summary>
    public class SchedulerAppointmentMapping : BindableObject
    {
        /// <summary>
        /// Gets or sets the name of the property that holds the appointment id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that holds the subject.
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that holds the start time.
        /// </summary>
        public string StartTime { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that holds the end time.
        /// </summary>
        public string EndTime { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that holds the background.
        /// </summary>
        public string Background { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that tells whether the appointment lasts all day.
        /// </summary>
        public string IsAllDay { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that holds the recurrence rule.
        /// </summary>
        public string RecurrenceRule { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that holds the id of the pattern appointment.
        /// </summary>
        public string RecurrenceId { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that holds the recurrence exception dates.
        /// </summary>
        public string RecurrenceExceptionDates { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that holds the list of custom reminder objects.
        /// </summary>
        public string Reminders { get; set; }

        /// <summary>
        /// Gets or sets the mapping of the custom reminder objects of the appointments.
        /// </summary>
        public SchedulerReminderMapping ReminderMapping { get; set; }
    }
}
