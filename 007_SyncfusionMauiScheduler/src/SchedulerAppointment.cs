using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents one appointment of the scheduler. Custom objects of AppointmentsSource are
    /// converted into this type through the AppointmentMapping.
    /// </summary>
    public class SchedulerAppointment : INotifyPropertyChanged
    {
        #region Fields

        private static int appointmentCount;
        private object id;
        private string subject = string.Empty;
        private DateTime startTime;
        private DateTime endTime;
        private Brush background = Brush.Default;
        private bool isAllDay;
        private TimeZoneInfo? startTimeZone;
        private TimeZoneInfo? endTimeZone;
        private string? recurrenceRule;
        private object? recurrenceId;
        private ObservableCollection<DateTime>? recurrenceExceptionDates;
        private ObservableCollection<object>? resourceIds;
        private ObservableCollection<SchedulerReminder>? reminders;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerAppointment"/> class with an id of
        /// its own.
        /// </summary>
        public SchedulerAppointment()
        {
            id = Interlocked.Increment(ref appointmentCount);
        }

        #endregion

        #region Events

        /// <inheritdoc/>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Occurs when a property changes, with its old value.
        /// </summary>
        internal event EventHandler<SchedulerPropertyChangedEventArgs>? SchedulerPropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the id of the appointment.
        /// </summary>
        public object Id
        {
            get => id;
            set => Set(ref id, value);
        }

        /// <summary>
        /// Gets or sets the subject of the appointment.
        /// </summary>
        public string Subject
        {
            get => subject;
            set => Set(ref subject, value);
        }

        /// <summary>
        /// Gets or sets the start time of the appointment.
        /// </summary>
        public DateTime StartTime
        {
            get => startTime;
            set => Set(ref startTime, value);
        }

        /// <summary>
        /// Gets or sets the end time of the appointment.
        /// </summary>
        public DateTime EndTime
        {
            get => endTime;
            set => Set(ref endTime, value);
        }

        /// <summary>
        /// Gets or sets the background of the appointment.
        /// </summary>
        public Brush Background
        {
            get => background;
            set => Set(ref background, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the appointment lasts all day.
        /// </summary>
        public bool IsAllDay
        {
            get => isAllDay;
            set => Set(ref isAllDay, value);
        }

        /// <summary>
        /// Gets or sets the time zone of the start time.
        /// </summary>
        public TimeZoneInfo? StartTimeZone
        {
            get => startTimeZone;
            set => Set(ref startTimeZone, value);
        }

        /// <summary>
        /// Gets or sets the time zone of the end time.
        /// </summary>
        public TimeZoneInfo? EndTimeZone
        {
            get => endTimeZone;
            set => Set(ref endTimeZone, value);
        }

        /// <summary>
        /// Gets or sets the recurrence rule of the appointment.
        /// </summary>
        public string? RecurrenceRule
        {
            get => recurrenceRule;
            set => Set(ref recurrenceRule, value);
        }

        /// <summary>
        /// Gets or sets the id of the pattern appointment a changed occurrence belongs to.
        /// </summary>
        public object? RecurrenceId
        {
            get => recurrenceId;
            set => Set(ref recurrenceId, value);
        }

        /// <summary>
        /// Gets or sets the dates on which the recurrence does not occur.
        /// </summary>
        public ObservableCollection<DateTime>? RecurrenceExceptionDates
        {
            get => recurrenceExceptionDates;
            set => Set(ref recurrenceExceptionDates, value);
        }

        /// <summary>
        /// Gets or sets the ids of the resources the appointment belongs to.
        /// </summary>
        public ObservableCollection<object>? ResourceIds
        {
            get => resourceIds;
            set => Set(ref resourceIds, value);
        }

        /// <summary>
        /// Gets or sets the reminders of the appointment.
        /// </summary>
        public ObservableCollection<SchedulerReminder>? Reminders
        {
            get => reminders;
            set => Set(ref reminders, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the reminders of this changed occurrence were
        /// dismissed with its series.
        /// </summary>
        internal bool IsOccurrenceReminderDismissed { get; set; }

        /// <summary>
        /// Gets the start time in the scheduler's time zone.
        /// </summary>
        internal DateTime ActualStartTime { get; set; }

        /// <summary>
        /// Gets the end time in the scheduler's time zone.
        /// </summary>
        internal DateTime ActualEndTime { get; set; }

        /// <summary>
        /// Gets the recurrence exception dates in the scheduler's time zone.
        /// </summary>
        internal List<DateTime> ActualRecurrenceExceptionDates { get; set; } = new List<DateTime>();

        /// <summary>
        /// Gets or sets the kind of the appointment.
        /// </summary>
        internal SchedulerAppointmentType Type { get; set; }

        /// <summary>
        /// Gets or sets the custom object this appointment was made from.
        /// </summary>
        internal object? DataItem { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the appointment spans more than one day.
        /// </summary>
        internal bool IsSpanned { get; set; }

        #endregion

        #region Methods

        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }

            var oldValue = field;
            field = value;
            SchedulerPropertyChanged?.Invoke(this, new SchedulerPropertyChangedEventArgs(propertyName) { OldValue = oldValue });
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }

    /// <summary>
    /// The kinds of appointment.
    /// </summary>
    public enum SchedulerAppointmentType
    {
        /// <summary>An appointment that does not recur.</summary>
        Normal,

        /// <summary>The pattern appointment that holds a recurrence rule.</summary>
        Pattern,

        /// <summary>An occurrence generated from a pattern.</summary>
        Occurrence,

        /// <summary>An occurrence that was changed and stands on its own.</summary>
        ChangedOccurrence,
    }
}
