using System;
using System.Globalization;
using SyreRa.Core.Entities.Enums;
using Microsoft.Maui.Controls;

namespace SyreRa.Components.Converters
{
    /// <summary>
    /// Convert the type of assignee confirm type to image path.
    /// Needed because can't pass parameter string with '/' inside.
    /// </summary>
    public class BoolToAssigneeConfirmImageSourceConverter : IValueConverter
    {
        /// <summary>
        /// Maps an assignee confirmation state to an image file name. None (a builder), Decline and
        /// any unlisted value give an empty string, so no image is shown.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An unboxing cast, so a null or non-enum value throws instead of falling to the
            // default case.
            var type = (ScheduleTaskAssigneeConfirmationType)value;
            switch (type)
            {
                case ScheduleTaskAssigneeConfirmationType.Confirmed:
                    return "ic_confirmed.png";
                case ScheduleTaskAssigneeConfirmationType.Unconfirmed:
                    return "ic_unconfirmed.png";
                case ScheduleTaskAssigneeConfirmationType.Decline:
                    return string.Empty;
                default:
                    return string.Empty;
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Passes the value back unchanged.
            return value;
        }
    }
}
