using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the class that used to create header layout.
    /// </summary>
    internal partial class HeaderLayout
    {
        /// <summary>
        /// Updates the dropdown button's background color.
        /// </summary>
        internal void UpdateDropDownButtonBackground(Color backgroundColor)
        {
            // Passes the color on to the allowed-views dropdown; does nothing when that view is
            // absent.
            headerAllowedResponsiveView?.UpdateDropDownButtonBackground(backgroundColor);
        }

        internal void UpdatePopUpArrowBackground(Color backgroundColor)
        {
            // Passes the color on to the date picker pop-up; does nothing when the date picker
            // button is off.
            headerPopUpView?.UpdatePopUpViewBackground(backgroundColor);
        }

        /// <summary>
        /// Updates the schedule when there are changes in the resource collection or view.
        /// </summary>
        internal void UpdateComboBox()
        {
            // Does nothing when no allowed-views view exists, as with a header template.
            headerAllowedResponsiveView?.UpdateComboBox();
        }
    }
}
