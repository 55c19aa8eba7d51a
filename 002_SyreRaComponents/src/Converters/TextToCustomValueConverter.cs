/*
 * Returns EmptyTextValue or PopulatedTextValue depending on whether the bound value is a non-blank
 * string.
 */
using SyreRa.Core.Entities.Extensions;

namespace SyreRa.Components.Converters
{
    public class TextToCustomValueConverter : IValueConverter
    {
        public object EmptyTextValue { get; set; }
        public object PopulatedTextValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as cast turns non-string values into null, so they select EmptyTextValue. The
            // null check comes first, so IsBlank is only reached with an actual string.
            string stringValue = value as string;
            if (stringValue == null || stringValue.IsBlank()) return EmptyTextValue;
            return PopulatedTextValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
