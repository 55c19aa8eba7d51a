using System.Globalization;

namespace SyreRa.Converters
{
    /// <summary>
    /// Returns one of two configured values for a bound bool; null or a non-bool counts as false.
    /// App.xaml's styles use it for inverted and nullable bools, chevrons and visibility images.
    /// </summary>
    public class BoolToCustomValueConverter : IValueConverter
    {
        public object TrueValue { get; set; }
        public object FalseValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is true ? TrueValue : FalseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Equals(value, TrueValue);
        }
    }
}
