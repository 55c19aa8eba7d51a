namespace SyreRa.Components.Converters
{
    /// <summary>
    /// Hands a picker that needs a time the value of a time that may be empty: no time becomes
    /// midnight (TimeSpan.Zero). A picked time goes back unchanged.
    /// </summary>
    public class NullableTimeSpanToTimeSpanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value as TimeSpan? ?? TimeSpan.Zero;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value as TimeSpan?;
        }
    }
}
