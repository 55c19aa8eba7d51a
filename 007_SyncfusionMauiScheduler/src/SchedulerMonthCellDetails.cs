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
        /// These values are set by the scheduler and are read back through the public properties.
        /// </summary>
        private DateTime dateTime;
        private bool isLeadingOrTrailingDate;
        /// <summary>
        /// Stays null until the scheduler assigns the appointments for the cell.
        /// </summary>
        private System.Collections.ObjectModel.ReadOnlyCollection<SchedulerAppointment>? appointments;

        public DateTime DateTime { get => dateTime; internal set => dateTime = value; }
        public bool IsLeadingOrTrailingDate { get => isLeadingOrTrailingDate; internal set => isLeadingOrTrailingDate = value; }

        public System.Collections.ObjectModel.ReadOnlyCollection<SchedulerAppointment>? Appointments { get => appointments; internal set => appointments = value; }
    }
}
