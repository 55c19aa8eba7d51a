using Syncfusion.Maui.Themes;
using System;
using System.Runtime.CompilerServices;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the provide details about month cell.
    /// </summary>
    public class SchedulerMonthCellDetails
    {
        /// <summary>
        /// The internal properties are write-only, so these values are set by the scheduler and are
        /// not read back through them.
        /// </summary>
        private DateTime dateTime;
        private bool isLeadingOrTrailingDate;
        /// <summary>
        /// Stays null until the scheduler assigns the appointments for the cell.
        /// </summary>
        private System.Collections.ObjectModel.ReadOnlyCollection<SchedulerAppointment>? appointments;

        internal DateTime DateTime { set => dateTime = value; }
        internal bool IsLeadingOrTrailingDate { set => isLeadingOrTrailingDate = value; }

        internal System.Collections.ObjectModel.ReadOnlyCollection<SchedulerAppointment>? Appointments { set => appointments = value; }
    }
}
