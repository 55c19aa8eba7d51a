namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Holds what was tapped in the scheduler.
    /// </summary>
    public class SchedulerTappedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the date of the tapped cell, or null where the tap hit no date.
        /// </summary>
        public DateTime? Date { get; internal set; }

        /// <summary>
        /// Gets the appointments of the tapped cell.
        /// </summary>
        public IEnumerable<object>? Appointments { get; internal set; }

        /// <summary>
        /// Gets the scheduler element that was tapped.
        /// </summary>
        public SchedulerElement Element { get; internal set; }
    }

    /// <summary>
    /// The parts of the scheduler a tap can hit.
    /// </summary>
    public enum SchedulerElement
    {
        /// <summary>Nothing the scheduler draws.</summary>
        None,

        /// <summary>The header.</summary>
        Header,

        /// <summary>The view header that names the days.</summary>
        ViewHeader,

        /// <summary>A month cell.</summary>
        MonthCell,

        /// <summary>An appointment.</summary>
        Appointment,
    }
}
