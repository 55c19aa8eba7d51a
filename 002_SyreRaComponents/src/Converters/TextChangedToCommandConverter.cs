/*
 * Extracts the new text from TextChangedEventArgs and, when converting back, wraps a string in new
 * event arguments.
 */
using SyreRa.Core.Entities.Extensions;

namespace SyreRa.Components.Converters
{
    public class TextChangedToCommandConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as cast yields null for any other type, which then converts to null.
            TextChangedEventArgs args = value as TextChangedEventArgs;

            return args.IsNull() ? null : args.NewTextValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string stringValue = value as string;

            // The rebuilt arguments use the same string as both the old and the new text. Blank
            // input gives null.
            return stringValue.IsBlank() ? null : new TextChangedEventArgs(stringValue, stringValue);
        }
    }
}
