namespace SyreRa.Components.MarkupExtensions;

/// <summary>
/// IsNullOrEmpty.StringConverter: a null or empty string becomes the ConverterParameter (the
/// fallback), any other value passes through.
/// </summary>
public static class IsNullOrEmpty
{
    public static IValueConverter StringConverter { get; } = new FallbackStringConverter();

    private class FallbackStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.IsNullOrEmpty(value as string) ? parameter : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
