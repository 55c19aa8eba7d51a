using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the calss that used to create Navigation button.
    /// </summary>
    internal partial class HeaderLayout
    {
        #region Internal methods

        /// <summary>
        /// Method to update display arrow on header view.
        /// </summary>
        internal void UpdateNavigationArrow()
        {
            // Called when header arrow is changed
            if (headerInfo.HeaderView.HeaderTemplate != null)
            {
                return;
            }
            else
            {
                if (ShowNavigationArrows == true)
                {
                    if (navigationArrows == null)
                    {
                        navigationArrows = new SchedulerHeaderArrow(headerInfo);
                        // Recreated on demand, because hiding the arrows discards the instance.
                        this.Add(navigationArrows);
                    }

                    navigationArrows.UpdateHeaderArrow();
                }
                else
                {
                    if (navigationArrows != null)
                    {
                        this.Remove(navigationArrows);
                        // Disconnecting the handler releases the platform view before the
                        // reference is dropped.
                        navigationArrows.ClearHeaderArrows();
                        if (navigationArrows.Handler != null && navigationArrows.Handler.PlatformView != null)
                        {
                            navigationArrows.Handler.DisconnectHandler();
                        }

                        navigationArrows = null;
                    }
                }

                if (headerInfo.View == SchedulerView.TimelineWeek || headerInfo.View == SchedulerView.TimelineWorkWeek)
                {
                    UpdateHeaderText();
                }

                InvalidateMeasureContent();
            }
        }

        /// <summary>
        /// Method to update header layout for interaction change.
        /// </summary>
        /// <param name="isInteractionEnabled">interaction value.</param>
        internal void UpdateHeaderLayoutInteraction(bool isInteractionEnabled)
        {
            // Enabled follows the argument, so true enables the header.
            this.IsEnabled = isInteractionEnabled;
            navigationArrows?.UpdateHeaderArrowInteraction(isInteractionEnabled);
            headerPopUpView?.UpdateHeaderPopUpViewInteraction(isInteractionEnabled);
            headerAllowedResponsiveView?.UpdateAllowedViewLayoutInteraction(isInteractionEnabled);
        }

        /// <summary>
        /// Method to get the next focusable button within the header layout.
        /// </summary>
        /// <param name="view">currently focused view.</param>
        /// <param name="isShiftTab">shift tab input.</param>
        /// <returns>Returns the next focusable button.</returns>
        internal View? GetNextFocusableButton(View view, bool isShiftTab)
        {
            View? nextView = null;
            if (isShiftTab == false)
            {
                // Tab moves forward through arrows, then the pop-up, then the allowed views;
                // Shift+Tab goes in the reverse order.
                nextView = navigationArrows?.GetNextFocusableButton(view, isShiftTab);
                if (nextView == null)
                {
                    nextView = headerPopUpView?.GetNextFocusableButton(view, isShiftTab);
                    if (nextView == null && headerAllowedResponsiveView != null)
                    {
                        nextView = headerAllowedResponsiveView.GetNextFocusableButton(view, isShiftTab);
                    }
                }
            }
            else
            {
                nextView = headerAllowedResponsiveView?.GetNextFocusableButton(view, isShiftTab);
                if (nextView == null)
                {
                    nextView = headerPopUpView?.GetNextFocusableButton(view, isShiftTab);
                    if (nextView == null && navigationArrows != null)
                    {
                        nextView = navigationArrows.GetNextFocusableButton(view, isShiftTab);
                    }
                }
            }

            return nextView;
        }
        #endregion
    }
}
