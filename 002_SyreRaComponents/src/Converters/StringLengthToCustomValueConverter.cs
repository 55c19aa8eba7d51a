/*
 * Returns one of two configurable objects depending on whether a string's length exceeds
 * CutoffValue.
 */
namespace SyreRa.Components.Converters
{
    public class StringLengthToCustomValueConverter : IValueConverter
    {
        public object ValueWhenLessOrEqual { get; set; }
        public object ValueWhenMore { get; set; }
        public int CutoffValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string stringValue)
            {
                // With CutoffValue 10, a 10-character string gives ValueWhenLessOrEqual and an
                // 11-character string gives ValueWhenMore.
                return stringValue.Length <= CutoffValue ? ValueWhenLessOrEqual : ValueWhenMore;
            }
            // Null and non-string values are treated as short.
            return ValueWhenLessOrEqual;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
