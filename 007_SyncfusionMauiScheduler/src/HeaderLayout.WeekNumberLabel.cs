/*
 * Adds, removes or restyles the header's week number border to follow CanShowWeekNumber. Timeline
 * day views showing more than one day, and timeline week and work week views, then get their
 * header text refreshed. The layout is always re-run immediately.
 */
namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the calss that used to create WeekNumberView.
    /// </summary>
    internal partial class HeaderLayout
    {
        #region Methods

        /// <summary>
        /// Update week number to reflect necessary properties.
        /// </summary>
        internal void UpdateWeekNumberView()
        {
            // A missing border that should now be visible is created and appended after the header
            // text.
            if (weekNumberBorder == null && CanShowWeekNumber() == true)
            {
                AddWeekNumberViews();
            }
            else if (weekNumberBorder != null && CanShowWeekNumber() == false)
            {
                if (headerTextLayout != null)
                {
                    // The border is detached from the text stack, and its platform view is
                    // disconnected if one was created.
                    headerTextLayout.Remove(weekNumberBorder);
                }

                if (weekNumberBorder.Handler != null && weekNumberBorder.Handler.PlatformView != null)
                {
                    weekNumberBorder.Handler.DisconnectHandler();
                }

                weekNumberBorder.Content = null;
                weekNumberView = null;
                // Clearing both fields makes the layout, measuring and hit testing treat the week
                // number as absent.
                weekNumberBorder = null;
            }
            else
            {
                // When visibility is unchanged, only the style is re-applied; this is a no-op if
                // both fields are null.
                UpdateWeekNumberStyle();
            }

            // && binds tighter than ||, so the day count only matters for the timeline day view.
            // Timeline week and work week always refresh.
            if (headerInfo.TimelineViewNumberOfVisibleDays > 1 && headerInfo.View == SchedulerView.TimelineDay
                || headerInfo.View == SchedulerView.TimelineWeek
                || headerInfo.View == SchedulerView.TimelineWorkWeek)
            {
                UpdateHeaderText();
            }

            InvalidateMeasureContent();
        }
        #endregion
    }
}
