using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace SyreRa.Components.Converters
{
    /// <summary>
    /// Convert Boolean to associated Check Image Source.
    /// Needed because can't pass parameter string with '/' inside
    /// </summary>
    public class BoolToCheckImageSourceConvertor : IValueConverter
    {
        /// <summary>
        /// Returns the check image name for true and an empty string for false.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string returnValue = string.Empty;

            // Unboxing cast: a null or non-bool binding value throws.
            if ((bool)value)
            {
                returnValue = "ic_check.png";
            }
            return returnValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
