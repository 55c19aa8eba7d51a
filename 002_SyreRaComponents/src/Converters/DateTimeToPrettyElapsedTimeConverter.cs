/*
 * Renders a DateTime as a relative label. It tests the value against ever wider windows (today,
 * yesterday, this week, this year) and formats it with the first matching window's format string
 * or translated word.
 */
using System;
using System.Globalization;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using Microsoft.Maui.Controls;
using static SyreRa.Components.MarkupExtensions.TranslateExtension;


namespace SyreRa.Components.Converters
{
    /// <summary>
    /// Date time to pretty elapsed time converter.
    /// Returns "Today" (or the date in TodayDateFormat) for today, "Yesterday" for yesterday,
    /// the date in ThisWeekDateFormat for the current week, the month and day for the current year
    /// when ThisYearMonthFormat is set (optionally with a day suffix), and the date in
    /// BeyondThresholdDateFormat otherwise.
    /// </summary>
    public class DateTimeToPrettyElapsedTimeConverter : IValueConverter
    {
        /// <summary>
        /// Set in XAML. ThisWeekDateFormat and BeyondThresholdDateFormat have no fallback, so if
        /// either is null, ToString uses the culture's general format.
        /// </summary>
        public string TodayDateFormat { get; set; }
        public string ThisWeekDateFormat { get; set; }
        public string ThisYearMonthFormat { get; set; }
        public bool ApplySuffixToThisYearDay { get; set; }
        public bool AllCaps { get; set; }
        public string BeyondThresholdDateFormat { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var returnValue = string.Empty;

            if (value == null)
                return returnValue;

            // The cast throws for anything but a boxed DateTime. MinValue and MaxValue then act as
            // empty dates and give an empty string.
            var dateTime = (DateTime)value;
            if (dateTime == DateTime.MinValue || dateTime == DateTime.MaxValue)
                return returnValue;

            // Order matters: today also counts as this week and this year, so the narrowest window
            // has to be checked first.
            if (dateTime.IsToday())
            {
                returnValue =
                    string.IsNullOrEmpty(TodayDateFormat) ? GetValue("Today") : dateTime.ToString(TodayDateFormat, culture);
            }
            else if (dateTime.IsYesterday())
                returnValue = GetValue("Yesterday");
            else if (dateTime.IsThisWeek())
                returnValue = dateTime.ToString(ThisWeekDateFormat, culture);
            else if (ShouldApplyThisYearFormat(dateTime))
                returnValue = BuildThisYearDateString(dateTime, culture);
            else
                returnValue = dateTime.ToString(BeyondThresholdDateFormat, culture);

            // ToUpper uses the current culture, not the culture argument.
            if (AllCaps)
                returnValue = returnValue.ToUpper();

            return returnValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private bool ShouldApplyThisYearFormat(DateTime date)
        {
            return date.IsThisYear() && !string.IsNullOrEmpty(ThisYearMonthFormat);
        }

        private string BuildThisYearDateString(DateTime date, CultureInfo culture)
        {
            var fmtMonth = date.ToString(ThisYearMonthFormat, culture);
            // Example: with ThisYearMonthFormat set to MMM and the suffix on, day 22 gives the
            // month text, a space, then 22 followed by the second suffix.
            var fmtDay = ApplySuffixToThisYearDay ? string.Format("{0}{1}", date.Day, GetDaySuffix(date)) : date.Day.ToString();
            return string.Format("{0} {1}", fmtMonth, fmtDay);
        }

        /// <summary>
        /// Days 1, 21 and 31 take the first suffix; 2 and 22 the second; 3 and 23 the third. Days
        /// 11, 12 and 13 fail the % 100 test and take the default suffix, as do all other days.
        /// </summary>
        private string GetDaySuffix(DateTime date)
        {
            if (date.Day % 10 == 1 && date.Day % 100 != 11)
                return GetValue("FirstNumberSuffix");
            if (date.Day % 10 == 2 && date.Day % 100 != 12)
                return GetValue("SecondNumberSuffix");
            if (date.Day % 10 == 3 && date.Day % 100 != 13)
                return GetValue("ThirdNumberSuffix");
            return GetValue("DefaultNumberSuffix");
        }
    }
}
