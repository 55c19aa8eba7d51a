/*
 * Changes the case of a bound string according to CasingTypeOption, using invariant-culture casing
 * so the result does not depend on the device language.
 */
using SyreRa.Core.Entities.Extensions;

namespace SyreRa.Components.Converters
{
    public class StringToCasedStringConverter : IValueConverter
    {
        public CasingType CasingTypeOption { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-strings and strings for which IsBlank holds are passed through exactly as
            // received.
            if (!(value is string stringValue) || stringValue.IsBlank())
                return value;

            switch (CasingTypeOption)
            {
                case CasingType.UpperCase:
                    return stringValue.ToUpperInvariant();
                case CasingType.LowerCase:
                    return stringValue.ToLowerInvariant();
                // Any other CasingType option leaves the text unchanged.
                default:
                    return stringValue;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ConvertBack hands edited text back without undoing the casing.
            return value;
        }
    }
}
