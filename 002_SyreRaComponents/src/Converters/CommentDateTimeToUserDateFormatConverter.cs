/*
 * Formats a comment's timestamp as a short date and 12-hour time. A Label passed as
 * ConverterParameter names, in its Text, whether the date is month-first or day-first.
 */
using System;
using System.Globalization;
using SyreRa.Core.Entities.Enums;
using Microsoft.Maui.Controls;

namespace SyreRa.Components.Converters
{
    /// <summary>
    /// CommentDateTimeToUserDateFormatConverter.
    /// convert from datetime to string format.
    /// </summary>
    public class CommentDateTimeToUserDateFormatConverter : IValueConverter
    {
        /// <summary>
        /// Convert the specified value, targetType, parameter and culture.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DateTime) || !(parameter is Label))
                return string.Empty;
            var dateTimeParam = (DateTime)value;
            var convertParameter = parameter as Label;
            // Enum.Parse runs before the sentinel check, so Label text that names no DateFormat
            // throws even for a MinValue or MaxValue date.
            var dateFormatParameter = Enum.Parse(typeof(DateFormat), convertParameter.Text);

            if (dateTimeParam == DateTime.MinValue || dateTimeParam == DateTime.MaxValue)
                return string.Empty;

            string dateTimeFormat;
            // Example: day 7 of month 3 at 14:05 gives 3/7/yy 2:05 PM under Mdy and 7/3/yy 2:05 PM
            // under Dmy, with yy as the two-digit year. Any other format gives an empty string.
            switch (dateFormatParameter)
            {
                case DateFormat.Mdy:
                    dateTimeFormat = "M/d/yy h:mm tt ";
                    break;
                case DateFormat.Dmy:
                    dateTimeFormat = "d/M/yy h:mm tt";
                    break;
                default:
                    return string.Empty;
            }

            // Invariant culture keeps the / separator and the AM/PM designator the same whatever
            // the device culture is.
            return dateTimeParam.ToString(dateTimeFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Convert the specified value, targetType, parameter and culture.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
