using System.Collections.ObjectModel;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Holds what a tap, double tap or long press in the scheduler hit.
    /// </summary>
    public class SchedulerInteractionEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the date of the cell that was hit, or null where the hit has no date.
        /// </summary>
        public DateTime? Date { get; internal set; }

        /// <summary>
        /// Gets the appointments of the cell that was hit.
        /// </summary>
        public ReadOnlyCollection<object>? Appointments { get; internal set; }

        /// <summary>
        /// Gets the resource of the cell that was hit.
        /// </summary>
        public SchedulerResource? Resource { get; internal set; }

        /// <summary>
        /// Gets the part of the scheduler that was hit.
        /// </summary>
        public SchedulerElement Element { get; internal set; }

        /// <summary>
        /// Gets the week number shown where the hit was.
        /// </summary>
        public int WeekNumber { get; internal set; }
    }

    /// <summary>
    /// Holds what was tapped in the scheduler.
    /// </summary>
    public class SchedulerTappedEventArgs : SchedulerInteractionEventArgs
    {
    }

    /// <summary>
    /// Holds what was double tapped in the scheduler.
    /// </summary>
    public class SchedulerDoubleTappedEventArgs : SchedulerInteractionEventArgs
    {
    }

    /// <summary>
    /// Holds what was long pressed in the scheduler.
    /// </summary>
    public class SchedulerLongPressedEventArgs : SchedulerInteractionEventArgs
    {
    }

    /// <summary>
    /// The parts of the scheduler a tap can hit.
    /// </summary>
    public enum SchedulerElement
    {
        /// <summary>The header.</summary>
        Header,

        /// <summary>The view header that names the days.</summary>
        ViewHeader,

        /// <summary>A cell of the view.</summary>
        SchedulerCell,

        /// <summary>The all-day panel.</summary>
        AllDayViewControl,

        /// <summary>An appointment.</summary>
        Appointment,

        /// <summary>The week number.</summary>
        WeekNumber,
    }

    /// <summary>
    /// Holds the selected date and resource before and after a selection change.
    /// </summary>
    public class SchedulerSelectionChangedEventArgs : EventArgs
    {
        /// <summary>Gets the newly selected date.</summary>
        public DateTime? NewValue { get; internal set; }

        /// <summary>Gets the date selected before.</summary>
        public DateTime? OldValue { get; internal set; }

        /// <summary>Gets the newly selected resource.</summary>
        public SchedulerResource? NewResource { get; internal set; }

        /// <summary>Gets the resource selected before.</summary>
        public SchedulerResource? OldResource { get; internal set; }
    }

    /// <summary>
    /// Holds the views and visible dates before and after the view changed.
    /// </summary>
    public class SchedulerViewChangedEventArgs : EventArgs
    {
        /// <summary>Gets the view shown now.</summary>
        public SchedulerView NewView { get; internal set; }

        /// <summary>Gets the view shown before.</summary>
        public SchedulerView OldView { get; internal set; }

        /// <summary>Gets the dates visible now.</summary>
        public ReadOnlyCollection<DateTime>? NewVisibleDates { get; internal set; }

        /// <summary>Gets the dates visible before.</summary>
        public ReadOnlyCollection<DateTime>? OldVisibleDates { get; internal set; }
    }

    /// <summary>
    /// Holds the visible dates for which the appointments are asked.
    /// </summary>
    public class SchedulerQueryAppointmentsEventArgs : EventArgs
    {
        /// <summary>Gets the dates visible now.</summary>
        public ReadOnlyCollection<DateTime>? VisibleDates { get; internal set; }
    }
}
