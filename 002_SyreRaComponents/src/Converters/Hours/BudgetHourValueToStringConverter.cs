/*
 * Formats a decimal hour budget as text with two decimals and group separators; any value that
 * isn't a decimal becomes an empty string.
 */
namespace SyreRa.Components.Converters.Hours
{
    public class BudgetHourValueToStringConverter : IValueConverter
    {
        /// <summary>
        /// The invariant culture is used instead of the culture argument, so 1234.5m always shows
        /// as "1,234.50".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            !(value is decimal decimalValue) ? string.Empty : decimalValue.ToString("N2", CultureInfo.InvariantCulture);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
