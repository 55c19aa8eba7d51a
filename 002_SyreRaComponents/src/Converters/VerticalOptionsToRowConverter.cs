/*
 * Maps vertical layout options to a grid row index. Start and Fill go to row 0, Center to row 1,
 * and End to row 2.
 */
namespace SyreRa.Components.Converters
{
    public class VerticalOptionsToRowConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that isn't LayoutOptions, including null, throws ArgumentException instead
            // of returning a default.
            if (!(value is LayoutOptions options))
                throw new ArgumentException($"Value [{value}]must be of type LayoutOptions");

            // Only the Alignment of the options is read, and the result is a boxed int row index.
            switch (options.Alignment)
            {
                case LayoutAlignment.Start:
                case LayoutAlignment.Fill:
                    return 0;
                case LayoutAlignment.Center:
                    return 1;
                case LayoutAlignment.End:
                    return 2;
                default:
                    return 0;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
