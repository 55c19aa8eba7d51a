using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.Calendar;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Graphics.Internals;
using System.Runtime.InteropServices;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the class that used to create header layout.
    /// </summary>
    internal partial class HeaderLayout
    {
        #region Methods

        /// <summary>
        /// Gets the value indicating whether the date picker button can be shown.
        /// </summary>
        /// <returns>True when the date picker button is enabled and the calendar type is supported.</returns>
        private bool CanShowDatePickerButton()
        {
            // The date picker is offered only for calendar types whose names exist in the calendar
            // control's CalendarIdentifier enum; other types fall back to the plain label.
            return headerInfo.ShowDatePickerButton && Enum.TryParse<CalendarIdentifier>(headerInfo.CalendarType.ToString(), out _);
        }
        #endregion
    }
}
