using System.Collections.Generic;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Holds the appointment whose drag is starting.
    /// </summary>
    public class AppointmentDragStartingEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Holds the appointment dragged over a drop area.
    /// </summary>
    public class AppointmentDragOverEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Holds the appointment dropped on a cell.
    /// </summary>
    public class AppointmentDropEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Holds the reminders that are due.
    /// </summary>
    public class ReminderAlertOpeningEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the reminders that are due.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<SchedulerReminder> Reminders { get; internal set; } = new System.Collections.ObjectModel.ReadOnlyCollection<SchedulerReminder>(new List<SchedulerReminder>());
    }
}
