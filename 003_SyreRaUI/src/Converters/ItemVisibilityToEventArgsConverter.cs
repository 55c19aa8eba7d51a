/*
 * One-way converter that returns the Item carried by an ItemVisibilityEventArgs. Any other input,
 * null included, throws ArgumentException, and converting back always throws
 * NotSupportedException.
 */
using System.Globalization;

namespace SyreRa.UI.Converters;

public class ItemVisibilityToEventArgsConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is not ItemVisibilityEventArgs eventargs) throw new ArgumentException("Expected ItemVisibilityEventArgs as value", nameof(value));
        return eventargs.Item;
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
