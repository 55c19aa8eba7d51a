/*
 * Switches the header text element when the date picker setting changes. When the picker can be
 * shown, the plain label in the first slot of the text stack is replaced by a HeaderPopUpView;
 * when it cannot, the popup is torn down and the label is put back. The maximum text width is then
 * recomputed, and the layout is re-run.
 */
using System.CodeDom.Compiler;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the calss that used to create header layout.
    /// </summary>
    internal partial class HeaderLayout
    {
        #region Methods

        /// <summary>
        /// Upodate header PopUp view to reflect necessary properties.
        /// </summary>
        internal void UpdateHeaderPopUpView()
        {
            // Called when show date picker is changed
            if (headerInfo.HeaderView.HeaderTemplate != null)
            {
                // Template headers have no text stack, so there is nothing to swap.
                return;
            }
            else
            {
                if (CanShowDatePickerButton() == true)
                {
                    if (headerPopUpView == null && headerTextLayout != null)
                    {
                        headerPopUpView = new HeaderPopUpView(headerInfo);
                        // The label is kept in its field after removal, so it can be reinserted
                        // later. Inserting at index 0 keeps the text ahead of any week number
                        // border.
                        headerTextLayout.Remove(headerTextLabel);
                        headerTextLayout.Insert(0, headerPopUpView);
                        // The maximum width now includes the drop-arrow padding, which the layout
                        // uses to position the allowed-views row.
                        UpdateMaximumHeaderTextWidth();
                    }
                }
                else
                {
                    if (headerPopUpView != null && headerTextLayout != null)
                    {
                        headerTextLayout.Remove(headerPopUpView);
                        // The popup is removed, cleared and disconnected from its platform view
                        // before the field is dropped.
                        headerPopUpView.ClearHeaderPopUpView();
                        if (headerPopUpView.Handler != null && headerPopUpView.Handler.PlatformView != null)
                        {
                            headerPopUpView.Handler.DisconnectHandler();
                        }

                        headerPopUpView = null;
                        // The label returns to slot 0, and the recomputed maximum width no longer
                        // includes the drop-arrow padding.
                        headerTextLayout.Insert(0, headerTextLabel);
                        UpdateMaximumHeaderTextWidth();
                    }
                }

                if (headerInfo.View == SchedulerView.TimelineWeek || headerInfo.View == SchedulerView.TimelineWorkWeek)
                {
                    // UpdateHeaderText pushes the current text into whichever of the label or
                    // popup is now present.
                    UpdateHeaderText();
                }

                // Runs MeasureContent and ArrangeContent immediately, so the changed child is
                // placed.
                InvalidateMeasureContent();
            }
        }
        #endregion
    }
}
