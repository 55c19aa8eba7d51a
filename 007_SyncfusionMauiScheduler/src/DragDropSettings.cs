using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the drag-and-drop settings for an appointment in the Scheduler control.
    /// </summary>
    public class DragDropSettings
    {
        #region Fields

        /// <summary>
        /// Created once in the constructor and never replaced, so callers change the indicator look
        /// by setting members of this instance.
        /// </summary>
        SchedulerTextStyle timeIndicatorStyle;

        /// <summary>
        /// Every option has only a getter, so each instance keeps these initial values for its
        /// whole life.
        /// </summary>
        private bool allowNavigation = true;
        private bool allowScroll = true;
        private bool showTimeIndicator = true;
        /// <summary>
        /// The delay is 1000 milliseconds, that is, one second before navigation starts.
        /// </summary>
        private TimeSpan autoNavigationDelay = new(0,0,0,0,1000);
        /// <summary>
        /// Uses the 12-hour clock with an AM/PM marker; for example 14:05 shows as "02:05 PM".
        /// </summary>
        private string timeIndicatorTextFormat = "hh:mm tt";

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DragDropSettings"/> class.
        /// </summary>
        public DragDropSettings() 
        {
            // A visible default text colour keeps the indicator text readable until a theme or caller
            // sets a colour.
            timeIndicatorStyle = new SchedulerTextStyle()
            {
                FontSize = 10,
                TextColor = Colors.Black,
            };
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets a value that indicates whether an appointment can be navigated to next time or previous time by its drag position while dragging it within the Scheduler.
        /// </summary>
        /// <remarks>
        /// The <see cref="AllowNavigation"/> is a property that indicates whether an appointment can be navigated to next time or previous time by its drag position while dragging it within the Scheduler. If the <see cref="AllowNavigation"/> property is set to <c> true,</c> the view is navigated to the previous or next time when the dragging the appointment left (previous) or right (next) after the <see cref="AutoNavigationDelay"/> timespan.
        /// </remarks>
        public bool AllowNavigation
        {
            get { return allowNavigation; }
        }

        /// <summary>
        /// Gets a value that indicates whether the Scheduler can automatically scroll its content when you drag an appointment toward the top or bottom edges of the Scheduler view.
        /// </summary>
        /// <remarks>
        /// The <see cref="AllowScroll"/> is a property that indicates whether the Scheduler can automatically scroll its content when you drag an appointment toward the top or bottom edges of the Scheduler view. If the <see cref="AllowScroll"/> property is set to <c> true,</c>  and when you drag an appointment near the top or bottom edge of the Scheduler, the Scheduler will scroll its content up or down, allowing you to move the appointment to a new time or date without needing to release the mouse button.
        /// </remarks>
        public bool AllowScroll
        {
            get { return allowScroll; }
        }

        /// <summary>
        /// Gets a value that indicates whether a time indicator that shows the start time of the selected appointment will be visible when dragging-and-dropping the appointment in the Scheduler.
        /// </summary>
        /// <remarks>
        /// The <see cref="ShowTimeIndicator"/> is a property that indicates whether a time indicator that displays the start time of the selected appointment is visible when dragging and dropping the appointment in the Scheduler. If the <see cref="ShowTimeIndicator"/> property is set to <c> true,</c> a time indicator, which displays green line in the views with hours along with tool tip text, indicating the start time of the selected appointment, is visible near the drag position when dragging and dropping an appointment in the Scheduler.
        /// </remarks>
        public bool ShowTimeIndicator
        {
            get { return showTimeIndicator; }
        }

        /// <summary>
        /// Gets a value that indicates the amount of time to pause before the Scheduler control navigates to the previous date, to the next date, to the previous time, or to the next time by considering the position where you drag an appointment within the Scheduler.
        /// </summary>
        /// <remarks>
        /// The <see cref="AutoNavigationDelay"/> is a property that indicates the amount of time to pause before the Scheduler control navigates to the previous date, to the next date, to the previous time, or to the next time by considering the position where you drag an appointment within the Scheduler. If the <see cref="AutoNavigationDelay"/> property is not default value,  then the Scheduler  pauses for the given time span before it navigates to the previous date, to the next date, to the previous time, or to the next time by considering the position where you drag an appointment in the Scheduler. If this value is <c> zero,</c> then the view is navigated when an appointment is dragged-and-dropped to the navigation view area.
        /// </remarks>
        public TimeSpan AutoNavigationDelay
        {
            get { return autoNavigationDelay; }
        }

        /// <summary>
        /// Gets a value that indicates the format that is used to display the time in time indicator on drag-and-drop in the Scheduler control  when <see cref="ShowTimeIndicator"/> is set to <c>true</c>.
        /// </summary>
        /// <remarks>
        /// When <see cref="TimeIndicatorTextFormat"/> is set to <c>"ddd, dd, MMM, yyyy"</c> the indicator text will be displayed in the following format, For example:  <c>"Fri, 21, Apr, 2024"</c>.
        /// </remarks>
        public string TimeIndicatorTextFormat
        {
            get { return timeIndicatorTextFormat; }
        }

        /// <summary>
        /// Gets a value that represents the appearance of time indicator when dragging and dropping an appointment in the Scheduler.
        /// </summary>
        public SchedulerTextStyle TimeIndicatorStyle
        {
            get { return timeIndicatorStyle; }
        }
        #endregion
    }
}
