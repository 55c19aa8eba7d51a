using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SyreRa.Components.Converters
{
    /// <summary>
    /// Returns the Color25 resource when the display key is missing or "Overview",
    /// otherwise the PrimaryBlue resource.
    /// </summary>
    public class BudgetItemDisplayKeyToFirstColumnPrimaryTextColorConverter : IValueConverter
    {
        /// <summary>
        /// Any non-string value also counts as missing here, because the "as" cast gives null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var stringValue = value as string;
            // The cast throws if either resource key is absent or holds a non-Color value.
            return (stringValue == null || stringValue == "Overview")
                ? (Color)Application.Current.Resources["Color25"]
                : (Color)Application.Current.Resources["PrimaryBlue"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
