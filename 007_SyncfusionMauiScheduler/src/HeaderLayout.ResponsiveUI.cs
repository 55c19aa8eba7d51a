using Microsoft.Maui;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// helper class for responsive UI.
    /// </summary>
    internal partial class HeaderLayout
    {
        #region Methods

        /// <summary>
        /// Method to update allowed views based on the provided allowed values.
        /// </summary>
        internal void UpdateAllowedViews()
        {
            // Does nothing when a header template is used, because the responsive view is created
            // only without one.
            headerAllowedResponsiveView?.UpdateAllowedViews();
        }

        /// <summary>
        /// Method to update the UI for responsive design.
        /// </summary>
        internal void UpdateResponsiveView()
        {
            // Does nothing when a header template is used, because the responsive view is not
            // created in that case.
            headerAllowedResponsiveView?.UpdateResponsiveView();
        }
        #endregion
    }
}
