/*
 * Returns one of two configurable objects depending on whether the bound value is a string with
 * visible characters.
 */
namespace SyreRa.Components.Converters
{
    public class StringHasValueToCustomValueConverter : IValueConverter
    {
        public object ValueWhenHasValue { get; set; }
        public object ValueWhenNullOrEmpty { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and non-string values count as empty.
            if (!(value is string stringValue))
                return ValueWhenNullOrEmpty;

            // Whitespace-only strings such as "  " also select ValueWhenNullOrEmpty.
            return string.IsNullOrWhiteSpace(stringValue) ? ValueWhenNullOrEmpty : ValueWhenHasValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
