using Microsoft.Maui;
using Microsoft.Maui.Layouts;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the calss that used to create PopupView.
    /// </summary>
    internal partial class HeaderLayout
    {
        #region Methods
        /// <summary>
        /// Upodate PopUp view to reflect necessary properties.
        /// </summary>
        internal void UpdatePopUpView()
        {
            // Does nothing when the date picker button is not shown.
            headerPopUpView?.UpdatePopUpView();
        }
        #endregion
    }
}
