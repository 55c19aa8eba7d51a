using System.ComponentModel;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Tells the scheduler which property of one of its settings changed, and its old value.
    /// </summary>
    internal class SchedulerPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        internal SchedulerPropertyChangedEventArgs(string propertyName) : base(propertyName)
        {
        }

        /// <summary>
        /// Gets or sets the value the property had before the change.
        /// </summary>
        internal object? OldValue { get; set; }
    }
}
